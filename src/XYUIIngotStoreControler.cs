/*
 * Yuanbao top-up store panel. init shows the panel and binds the close button and the purchase
 * buttons. Each purchase button starts an RMB payment with no callback. Update rewrites the
 * balance label every frame, so it shows the new balance once any payment lands.
 */
using UnityEngine;

public class XYUIIngotStoreControler : MonoBehaviour {

	private UILabel currentIngot;
	public void init(bool justClose){
		gameObject.SetActive (true);
		XYSoundEffectControler.getInstance ().playSound ("menuopen", 0);
		currentIngot = transform.FindChild ("BG").FindChild ("Label").GetComponent (typeof(UILabel)) as UILabel;
	
		// justClose only hides the panel. Otherwise closing also rebinds the main panel's click
		// events and re-enables its rotating scene.
		if (justClose) {
			UIEventListener.Get (transform.FindChild ("close").gameObject).onClick = onClose;
				}else{
			UIEventListener.Get (transform.FindChild ("close").gameObject).onClick = onCloseAndRotate;
		}

		// The Add_29 option is shown and bound only for the baidu dno type.
		if (XYParameterControler.dnoType == DNOType.baidu) 
		{
			transform.FindChild("Add_29").gameObject.SetActive(true);
			UIEventListener.Get(transform.FindChild("Add_29").FindChild("ButtonAdd").gameObject).onClick = add29;
		}
		else
		{
			transform.FindChild("Add_29").gameObject.SetActive(false);
		}
		UIEventListener.Get(transform.FindChild("Add_4").FindChild("ButtonAdd").gameObject).onClick = add4;
		UIEventListener.Get(transform.FindChild("Add_9").FindChild("ButtonAdd").gameObject).onClick = add9;
		UIEventListener.Get(transform.FindChild("Add_19").FindChild("ButtonAdd").gameObject).onClick = add19;
	}

	public void add4(GameObject obj){
		XYSoundEffectControler.getInstance().playSound("button", 0);
		XYPayControler.payRMB (PayImmediateType.Yuanbao_10, null, false);
	}
	public void add9(GameObject obj){
		XYSoundEffectControler.getInstance().playSound("button", 0);
		XYPayControler.payRMB (PayImmediateType.Yuanbao_50, null, false);
	}
	public void add19(GameObject obj){
		XYSoundEffectControler.getInstance().playSound("button", 0);
		XYPayControler.payRMB (PayImmediateType.Yuanbao_150, null, false);
	}
	public void add29(GameObject obj){

		XYSoundEffectControler.getInstance().playSound("button", 0);
		XYPayControler.payRMB (PayImmediateType.Yuanbao_100, null, false);
	}
	public void onClose(GameObject obj){
		XYSoundEffectControler.getInstance().playSound("menuclose", 0);
		gameObject.SetActive (false);
	
		
	}

	public void onCloseAndRotate(GameObject obj){
		gameObject.SetActive (false);
		XYSoundEffectControler.getInstance ().playSound ("menuclose", 0);
		XYUIMainPanelControler.getInstance ().bindClickEvent ();
		XYUIMainPanelControler.getInstance ().enableTheRotateScene ();
	}
	void Update () {
		// currentIngot is set in init, so this label updates only after init has run.
		currentIngot.text = LocalData.getInstance().getYuanbaoNum().ToString();
	}

}
