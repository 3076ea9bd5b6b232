/*
 * Opens the copy-mode map for one of three copies and scales it in from zero with its TweenScale.
 * init stores the chosen copy in XYParameterControler.fbLevel and sets that copy's background,
 * title and unlock hint. It marks each Point child open or locked by comparing its number with the
 * highest copy level reached. Open points lead to the level select panel, and locked ones show the
 * unlock hint only when the copy itself is closed. Update refreshes the key count every frame
 * while the panel is active.
 */
using UnityEngine;

using LitJson;


public class XYUIFBLevelControler : MonoBehaviour {
    private bool isOpen = false;
    private int level = 0;
    public void init(int _level, bool _isOpen)
    {
        TweenScale ts = this.GetComponent<TweenScale>();
        // Scale is set to zero and the tween restarted from its beginning on every open.
        this.transform.localScale = Vector3.zero;
        ts.ResetToBeginning();
        ts.PlayForward();

        isOpen = _isOpen;
        level = _level;
        gameObject.SetActive(true);
        XYParameterControler.fbLevel = level;

		// An open copy with a stored maximum of 0 is advanced through addCurrentMaxFBLevel, so the
		// first point can pass the tempLevel check below.
		if (isOpen && LocalData.getInstance().getCurrentMaxFBLevel() == 0)
		{
			LocalData.getInstance().addCurrentMaxFBLevel();
		}

        switch (level)
        {
            case 1:
                transform.FindChild("BG").GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("UI/fb_bg1", "fb_bg1");
                transform.FindChild("title").GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("UI/fb_title1", "fb_title1");
                transform.FindChild("Tips2").GetComponent<UILabel>().text = "通关15关后开启该副本！";
                break;
            case 2:
                transform.FindChild("BG").GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("UI/fb_bg2", "fb_bg2");
                transform.FindChild("title").GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("UI/fb_title2", "fb_title2");
                transform.FindChild("Tips2").GetComponent<UILabel>().text = "通关40关后开启该副本！";
                break;
            case 3:
                transform.FindChild("BG").GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("UI/fb_bg3", "fb_bg3");
                transform.FindChild("title").GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("UI/fb_title3", "fb_title3");
                transform.FindChild("Tips2").GetComponent<UILabel>().text = "通关60关后开启该副本！";
                break;
        }

        transform.FindChild("Keys").FindChild("num").GetComponent<UILabel>().text = LocalData.getInstance().getKeyNum().ToString();
        // Progress shows the stored maximum minus one out of 10; a maximum of 4 displays (3/10).
        transform.FindChild("Tips").FindChild("Label").GetComponent<UILabel>().text = "(" + (LocalData.getInstance().getCurrentMaxFBLevel() - 1) + "/10)";

        for (int i = 0; i < transform.FindChild("Levels").childCount; i++)
        {
            Transform point =  transform.FindChild("Levels").GetChild(i).transform;
            // The point number comes from the child name after the Point prefix, so Point7 gives
            // 7; a child named otherwise makes int.Parse throw.
            int tempLevel = int.Parse(point.name.Substring("Point".Length));
            point.FindChild("Text").GetComponent<UILabel>().text = tempLevel.ToString();
            // Copy levels are keyed from 200 in blocks of ten per copy: copy 2, point 3 gives 200
            // + 10 + 3 = 213.
            FbLevel fbLevel = DataSource.mapFbLevel[200 + (level - 1) * 10 + tempLevel];
            point.FindChild("Tips").GetComponent<UILabel>().text = fbLevel.uiName;

            if (tempLevel <= LocalData.getInstance().getCurrentMaxFBLevel() && isOpen)
            {
                UIEventListener.Get(point.gameObject).onClick = clickPoint;
                point.GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("UI/fb_open", "fb_open");
            }
            else
            {
                UIEventListener.Get(point.gameObject).onClick = clickNotOpenPoint;
                point.GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("UI/fb_lock", "fb_lock");
            }
        }
        UIEventListener.Get(transform.FindChild( "Close").gameObject).onClick = close;
    }

    public void clickPoint(GameObject obj)
    {
        gameObject.SetActive(false);
        // The level is read back from the Text label that init filled with the point number.
        int clickLevel = int.Parse(obj.transform.FindChild("Text").GetComponent<UILabel>().text);
        InitUIPrefab.getInstance().mInstantiate("UILevelSelectPanel").GetComponent<XYUILevelSelectControler>().showFBLevelSelectPanel(clickLevel);
    }

    public void clickNotOpenPoint(GameObject obj)
    {
        // Locked points inside an open copy do nothing; the hint appears only when the whole copy
        // is closed.
        if (!isOpen)
        {
            if (level == 1)
            {
                XYAnimationControler.getInstance().showPopAnimation("通关15关后开启该副本！");
            }
            else if (level == 2)
            {
                XYAnimationControler.getInstance().showPopAnimation("通关40关后开启该副本！");
            }
            else if (level == 3)
            {
                XYAnimationControler.getInstance().showPopAnimation("通关60关后开启该副本！");
            }
        }
    }

    public void close(GameObject obj)
    {
        gameObject.SetActive(false);
        XYParameterControler.isFB = false;
        XYUIMainPanelControler.getInstance().enableTheRotateScene();
        // Below level 60, scene rotation is disabled again while the unlock gift view shows, and
        // its callback re-enables it.
        if (LocalData.getInstance().getCurrentMaxLevel() < 60)
        {
            XYUIMainPanelControler.getInstance().disableTheRotateScene();
            GiftController.Instance.showGiftView(GiftType.UnlockFubenGift, (() =>
            {
                XYUIMainPanelControler.getInstance().enableTheRotateScene();
            }));
        }
    }

    void Update()
    {
        transform.FindChild("Keys").FindChild("num").GetComponent<UILabel>().text = LocalData.getInstance().getKeyNum().ToString();
    }
}
