/*
 * Shows the detail popup for one collection entry. Styles 1 and 3 use the larger card and
 * background sizes, others the smaller ones; the icon comes from the entry's own pic for style 3,
 * from DataSource.elementMap for style 2 and from DataSource.monsterMap for style 4. The quality
 * frame, name and description text come from the entry itself.
 */
using UnityEngine;

public class XYTujianPop : MonoBehaviour {

    Vector2 bgSize1 = new Vector2(614, 250);
    Vector2 bgSize2 = new Vector2(614, 200);

    Vector2 cardBG1 = new Vector2(180, 220);
    Vector2 card1 = new Vector2(220, 220);

    Vector2 cardBG2 = new Vector2(133, 133);
    Vector2 card2 = new Vector2(125, 125);

    public void init(DataAtlas data)
    {
        gameObject.SetActive(true);

        //初始化尺寸
        if (data.style == 1 || data.style ==3)
        {
            transform.FindChild("BG").GetComponent<UI2DSprite>().SetDimensions((int)bgSize1.x, (int)bgSize1.y);
            transform.FindChild("Prop").FindChild("BG").GetComponent<UI2DSprite>().SetDimensions((int)cardBG1.x, (int)cardBG1.y);
            transform.FindChild("Prop").GetComponent<UI2DSprite>().SetDimensions((int)card1.x, (int)card1.y);
        }
        else
        {
            transform.FindChild("BG").GetComponent<UI2DSprite>().SetDimensions((int)bgSize2.x, (int)bgSize2.y);
            transform.FindChild("Prop").FindChild("BG").GetComponent<UI2DSprite>().SetDimensions((int)cardBG2.x, (int)cardBG2.y);
            transform.FindChild("Prop").GetComponent<UI2DSprite>().SetDimensions((int)card2.x, (int)card2.y);
        }

        // The cover is hidden first and re-shown only for style-2 skills of skillstyle 2, so a
        // reused popup never keeps the previous entry's overlay.
        transform.FindChild("Prop").FindChild("cover").gameObject.SetActive(false);

        string iconSpriteName = string.Empty;
        string atlasName = string.Empty;
        if (data.style == 3)
        {//怪
            iconSpriteName = data.pic;
            atlasName = "UI/" + iconSpriteName;
        }
        else if (data.style == 2)
        {//技能
            DataElement dataElement = DataSource.elementMap[data.atlasID];

            atlasName = dataElement.atlas;
            iconSpriteName = dataElement.icon;

            if (dataElement.skillstyle == 2)
            {
                transform.FindChild("Prop").FindChild("cover").gameObject.SetActive(true);
                // The cover sprite is named by the skill's skillDistValue, looked up in the same
                // atlas as the icon.
                transform.FindChild("Prop").FindChild("cover").GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite(atlasName, dataElement.skillDistValue.ToString());
            }

        }
        else if (data.style == 4)
        {
            DataMonster dataMonster = DataSource.monsterMap[data.atlasID];

            atlasName = dataMonster.atlas;
            iconSpriteName = dataMonster.icon;
        }

        transform.FindChild("Prop").GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite(atlasName, iconSpriteName);

        transform.FindChild("Prop").FindChild("BG").GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("UI/" + data.qualityD, data.qualityD);

        transform.FindChild("Name").GetComponent<UILabel>().text = data.name;
        transform.FindChild("Tips").GetComponent<UILabel>().text = data.contents;

        // Reassigning rather than adding the handler keeps a single close callback however often
        // the popup is opened.
        UIEventListener.Get(transform.FindChild("close").gameObject).onClick = close;

    }

    private void close(GameObject obj)
    {
        gameObject.SetActive(false);
    }
}
