/*
 * Offers to refill tili through a real-money payment and restores the scene when the dialog ends.
 * If the bajie hero animation is visible when the dialog opens, init hides every child under
 * SpineAnimation and sets needAnimation. close or the payment callback then re-enables those
 * children once, clears the flag and hides the dialog. A successful payment records the purchase
 * and adds the maximum baozi count.
 */
using UnityEngine;

using LitJson;

public class XYUIBuyTIliControler : MonoBehaviour {
  private bool needAnimation=false;
    public void init() {
            gameObject.SetActive (true);
			needAnimation = false;

			// Only the bajie child's visibility is checked, but every child under SpineAnimation
			// is then hidden.
			if(GameObject.Find ("UPNGUILayer").transform.FindChild("SpineAnimation").FindChild("XYHero_bajie").gameObject.activeInHierarchy)
			{
				Transform animation = GameObject.Find ("UPNGUILayer").transform.FindChild("SpineAnimation");
				needAnimation=true;
				for (int i = 0; i < animation.childCount; i++) {
					animation.GetChild(i).gameObject.SetActive(false);
				}
			}
            transform.FindChild("Tips").GetComponent<UILabel>().text = DataSource.mapCharging[(int)PayImmediateType.Tili_All].contents;
            Tools.setTipsColor(transform.FindChild("Tips").GetComponent<UILabel>());
            UIEventListener.Get(transform.FindChild("Sure").gameObject).onClick = Sure;
            UIEventListener.Get(transform.FindChild("close").gameObject).onClick = close;
    }

    public void Sure(GameObject obj)
    {
        XYPayControler.payRMB(PayImmediateType.Tili_All, callback,false);
    }

    public void close(GameObject obj)
    {
        if(needAnimation)
        {
            Transform animation = GameObject.Find("UPNGUILayer").transform.FindChild("SpineAnimation");
            needAnimation = false;
            for (int i = 0; i < animation.childCount; i++)
            {
                animation.GetChild(i).gameObject.SetActive(true);
            }
        }
        gameObject.SetActive(false);
    }

    public void callback(string payCode, bool success)
    {
        // The scene is restored and the dialog hidden whether or not the payment succeeded.
        if (needAnimation)
        {
            Transform animation = GameObject.Find("UPNGUILayer").transform.FindChild("SpineAnimation");
            needAnimation = false;
            for (int i = 0; i < animation.childCount; i++)
            {
                animation.GetChild(i).gameObject.SetActive(true);
            }
        }
        gameObject.SetActive(false);
        if (success)
        {
            XYAnimationControler.getInstance().showPopAnimation("体力已经补充满！");
            
            XYTalkingData.getInstance().payRMBSuccess(payCode, false);
            LocalData.getInstance().addBaoziNum( LocalData.getInstance().getBaoziMaxNum());
        }
    }

	
	void Start () {
	
	}
}
