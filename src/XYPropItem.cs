/*
 * Shop item cell that reads its DataShop row from the digit at the end of its GameObject name,
 * shows icon, price and count, and on click opens the shared XYUI_BuyProp popup. When that popup
 * reports success, the callback records the purchase, adds the goods to LocalData and flies the
 * icon toward the bag.
 */
using UnityEngine;

public class XYPropItem : MonoBehaviour
{
    public int index;

    DataShop data;

    // Use this for initialization
    void Start()
    {
        init();
    }

    public void init()
    {
        // Only the last character is used, so names must end in a single digit, e.g. "Item3" gives
        // row 3; a name ending in a letter throws in int.Parse.
        index = int.Parse(transform.name.Substring(transform.name.Length - 1));
        data = DataSource.mapShop[index];
        transform.FindChild("icon").GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("UI/" + data.icon, data.icon);
        transform.FindChild("money").GetComponent<UILabel>().text = data.totalprice.ToString();
        transform.FindChild("num").GetComponent<UILabel>().text = "x" + data.saleNum.ToString();
        UIEventListener.Get(gameObject).onClick = buy;
    }

    void buy(GameObject obj)
    {
        string eventId = "UI_Daoju_" + index.ToString();
        XYTalkingData.getInstance().XYCustomEvent(eventId, null);
        // The popup is looked up two levels up the hierarchy, so the cell must sit at that depth
        // under the shop panel.
        transform.parent.parent.FindChild("XYUI_BuyProp").GetComponent<XYPopController>().initYuanbao(data.totalprice, data.icon, data.saleNum, data.editName, data.description, "道具", callback);
    }

    void callback(bool isSuccess)
    {
        if (isSuccess)
        {
            // TDGAItem.OnPurchase receives the item name, count and unit price.
            TDGAItem.OnPurchase(data.editName, data.saleNum, data.unitprice);
            Tools.fulfilMission(MissionType.PurchaItem, 1);
            Debug.Log("获得：" + data.editName + data.saleNum);
            LocalData.getInstance().addGoods(data.editId, data.saleNum);

            // The fly object lives three levels up, beside the shop panel. It is reused, so depth,
            // position, scale and sprite are all reset before each flight.
            GameObject flyObj = transform.parent.parent.parent.FindChild("FlyObj1").gameObject;
            flyObj.SetActive(true);
            flyObj.GetComponent<UI2DSprite>().depth = 100;
            flyObj.transform.position = transform.position;
            flyObj.transform.localScale = Vector3.one;
            flyObj.GetComponent<UI2DSprite>().sprite2D = transform.FindChild("icon").GetComponent<UI2DSprite>().sprite2D;
            XYAnimationControler.getInstance().PlayFlyToBagAnimation(flyObj);
        }
    }

}
