/*
 * Shows the fail panel with the rewards collected in the current level, read from Scene. It wires
 * every transform under Strong, including Strong itself, to onClickStrong. A click sets
 * XYParameterControler.uiType from the sender's name and reloads MainScene.
 */
using UnityEngine;

using LitJson;
public class XYUIFail : MonoBehaviour {

    void Start () {
	
	}
    public void init()
    {
        // uiType is reset first, so a reload after an unrecognised click leaves it at None.
        XYParameterControler.uiType = UITypes.None;
        gameObject.SetActive(true);
        Transform jiangli = this.transform.FindChild("jiangli").FindChild("jiangli");
        jiangli.FindChild("xiandan").GetComponent<UILabel>().text = Scene.getInstance().currentRewardXiandan.ToString();
        jiangli.FindChild("yuanbao").GetComponent<UILabel>().text = Scene.getInstance().currentRewardYuanbao.ToString();
        jiangli.FindChild("pantao").GetComponent<UILabel>().text = Scene.getInstance().currentRewardPantao.ToString();
        jiangli.FindChild("chuizi").GetComponent<UILabel>().text = Scene.getInstance().currentRewardChuizi.ToString();
        jiangli.FindChild("key").GetComponent<UILabel>().text = Scene.getInstance().currentRewardKey.ToString();
        
        Transform strong = this.transform.FindChild("Strong");
        foreach (Transform transform in strong.GetComponentsInChildren<Transform>())
        {
            UIEventListener.Get(transform.gameObject).onClick = onClickStrong;
        }
    }


    private void onClickStrong(GameObject sender)
    {
        string name = sender.name;
        Debug.Log("sendername:" + name);
        // Names other than Fuli, Lottery and Up leave uiType at None but still reload MainScene.
        switch (name)
        {
            case "Fuli":
                XYTalkingData.getInstance().XYCustomEvent("UI_Fail_B_Fuli", null);
                XYParameterControler.uiType = UITypes.Fuli;
                break;
            case "Lottery":
                XYTalkingData.getInstance().XYCustomEvent("UI_Fail_B_Choujiang", null);
                XYParameterControler.uiType = UITypes.Lottery;
                break;
            case "Up":
                XYTalkingData.getInstance().XYCustomEvent("UI_Fail_B_Up", null);
                XYParameterControler.uiType = UITypes.Up;
                break;
        }



        Application.LoadLevel("MainScene");

    }
}
