/*
 * Opens the collection panel with a scale-in tween and selects one of four tabs, initializing the
 * hero or skill content directly for those tabs. A pending new-entry flag overrides the requested
 * tab once and is then cleared.
 */
using UnityEngine;

public class XYTujianController : MonoBehaviour {


    public void init(TuJianType type = TuJianType.Hero)
    {
        TweenScale tween = GetComponent<TweenScale>();

        // Scale is zeroed before the tween restarts so every opening animates from nothing.
        transform.localScale = Vector3.zero;
        tween.ResetToBeginning();
        tween.PlayForward();

        gameObject.SetActive(true);


        UIEventListener.Get(transform.FindChild("close").gameObject).onClick = onClose;

        string spriteName = string.Empty;

        ///判断是否有新资料
        if (XYParameterControler.hasNewAtlas)
        {
            // The stored id is cast straight to TuJianType and the flag is cleared, so only the
            // next opening after new content jumps to that tab.
            type = (TuJianType)XYParameterControler.newAtlasId;
            XYParameterControler.hasNewAtlas = false;
        }

        switch (type)
        {
            case TuJianType.Hero://英雄
                spriteName += "UI_Cuxiao";
                transform.FindChild("Tab1").GetComponent<UIToggle>().value = true;
                transform.FindChild("Content1").GetComponent<XYTujianHero>().init();
                break;
            case TuJianType.Skill:
                spriteName += "UI_Daoju";
                transform.FindChild("Tab2").GetComponent<UIToggle>().value = true;
                transform.FindChild("Content2").GetComponent<XYTujianSkill>().init();
                break;
            case TuJianType.Monster:
                spriteName += "UI_Chongzhi";
                transform.FindChild("Tab3").GetComponent<UIToggle>().value = true;
                // The monster and obstacle tabs get no init call here; their content components
                // initialize themselves in OnEnable.
                break;
            case TuJianType.Obstale:
                transform.FindChild("Tab4").GetComponent<UIToggle>().value = true;
                break;
            default:
                break;
        }
    }

    private void onClose(GameObject obj)
    {
        
        XYUIMainPanelControler.getInstance().close(gameObject);
    }

    
}
