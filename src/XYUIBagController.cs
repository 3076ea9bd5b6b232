/*
 * Opens the bag panel with a scale tween and fills the item slots in enum order with the goods the
 * player owns. The enum values are the goods ids: pantao is 0 and xiandan is 1. Enum.GetValues
 * returns them sorted by value, so slots are filled in id order, and each name is also the sprite
 * name under "UI/". Items with a count above zero take slots Item1 onward in sequence, and the
 * remaining slots up to Item9 are hidden.
 */
using UnityEngine;
using System;

public class XYUIBagController : MonoBehaviour {

    private enum BagsOrder
    {
        pantao,
        xiandan,
        chuizi = 3,
        hulu = 10,
        yinyangping = 7,
        linlongta = 5,
        huangjinshen = 6,
        bajiaoshan = 8,
		key = 16
    }

	public void init () {
        TweenScale ts = GetComponent<TweenScale> ();
        // The scale is zeroed before the tween restarts, so the panel grows from nothing every
        // time it opens.
        transform.localScale = Vector3.zero;
        ts.ResetToBeginning ();
        ts.PlayForward ();
        gameObject.SetActive(true);
        UIEventListener.Get(transform.FindChild("close").gameObject).onClick = close;

        Transform itemList = transform.FindChild("Items");
        int index = 1;
        foreach(BagsOrder order in Enum.GetValues(typeof(BagsOrder)))
        {
            int item_id = (int)order;
            string item_str = order.ToString();
            if (LocalData.getInstance().getGoodsNum(item_id) > 0)
            {
                Transform item = itemList.FindChild("Item" + index.ToString());
                item.gameObject.SetActive(true);
                item.GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("UI/" + item_str, item_str);
				UILabel num = item.FindChild("Num").GetComponent<UILabel>();
                num.text = LocalData.getInstance().getGoodsNum(item_id).ToString();
                index++;
            }
        }

        // Nine enum members match nine slots, so every slot after the last filled one is switched
        // off.
        for (int i = index; i <= 9; i++) {
			Transform item =itemList.FindChild("Item" + i.ToString());
            item.gameObject.SetActive(false);
        }
	}

    void close(GameObject obj)
    {
        XYUIMainPanelControler.getInstance().close(gameObject);
    }
	
}
