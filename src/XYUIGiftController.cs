/*
 * Opens the gift panel with a scale-in tween and fills its grid with gift items. For slots 0 to 6
 * it looks up the child item_1 followed by the slot number. Slots 0, 2, 3, 4 and 5 are skipped
 * when LocalData reports their gift as triggered. Each item found is activated, added to the
 * UIGrid and initialised.
 */
using UnityEngine;

using LitJson;
public class XYUIGiftController : MonoBehaviour {
    private GameObject grid;

	void Start () {
	
	}

    public void init()
    {
        TweenScale ts = this.GetComponent<TweenScale>();
        this.transform.localScale = Vector3.zero;
        ts.ResetToBeginning();
        ts.PlayForward();

        gameObject.SetActive(true);
        string id = "UI_Fuli";
        XYTalkingData.getInstance().XYCustomEvent(id, null);


        grid = transform.FindChild("Items").FindChild("Grid").gameObject;

        // Slots 1 and 6 have no case and are shown whenever their item exists; slot 3 maps to
        // item_13.
        for(int i=0; i<7; i++)
		{
            switch (i)
			{
                case 0:
				
                    if (LocalData.getInstance().isTrigerNewHandGift())
                    {
                        continue;
                    }break;
                case 2:

                    if (LocalData.getInstance().isTriger20LevelGift())
                    {
                        continue;
                    }
                    break;
                case 3:
                    if (LocalData.getInstance().isTrigerTiliGift())
                    {
                        continue;
                    }
                    break;
                case 4:
                    if (LocalData.getInstance().isTrigerHammerGift())
                    {
                        continue;
                    }
                    break;
                case 5:
                    if (LocalData.getInstance().isTrigerChongzhiGift())
                    {
                        continue;
                    }
                    break;
            }

            Transform item = grid.transform.FindChild("item_1" + i);
            if (item != null)
            {
                item.gameObject.SetActive(true);
                grid.GetComponent<UIGrid>().AddChild(item);
                item.GetComponent<XYGiftItem>().init();
            }

        }

		UIEventListener.Get(transform.FindChild("close").gameObject).onClick = close;
        XYTalkingData.getInstance().updateLevel(3);
    }

    /// <summary>
    /// Closing plays the close sound and passes this panel to the main panel controller's close.
    /// </summary>
    public void close(GameObject obj)
    {
        XYSoundEffectControler.getInstance().playSound("menuclose");
        XYUIMainPanelControler.getInstance().close(gameObject);
    }
}
