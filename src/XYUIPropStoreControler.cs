/*
 * Builds the prop store grid by creating one item prefab per shop row and placing it by shopID,
 * then updates the yuanbao balance label every frame.
 */
using UnityEngine;

public class XYUIPropStoreControler : MonoBehaviour
{
    private UILabel currentIngot;
    public Vector3 baseCoor = new Vector3(-170f, 320f, 0.0f);
    public Vector3 space = new Vector3(170f, -220f, 0.0f);

    public void init()
    {
        GameObject original = Resources.Load("Prefab/XYUI_PropStore_Prop", typeof (GameObject)) as GameObject;
        UIEventListener.Get(this.transform.FindChild("close").gameObject).onClick = new UIEventListener.VoidDelegate(this.onClose);
        foreach (DataShop dataShop in DataSource.mapShop.Values)
        {
            int shopID = dataShop.shopID;
            // shopID 1 is the top-left cell, and ids fill three columns per row. shopID 5 gives
            // column 1, row 1, at (-170 + 170, 320 - 220) = (0, 100).
            int column = (shopID - 1) % 3;
            int row = (shopID - 1) / 3;
            GameObject prop = Object.Instantiate(original) as GameObject;
            prop.transform.parent = this.transform;
            prop.transform.localScale = Vector3.one;
            prop.transform.localPosition = this.baseCoor + new Vector3(column * this.space.x, row * this.space.y, 0.0f);
            prop.layer = this.gameObject.layer;
            // The third row, shopIDs 7 to 9, shows the sale marker.
            if (row == 2)
                prop.transform.FindChild("Sale").gameObject.SetActive(true);
            // Each item gets the store's transform so it can find the shared XYUI_Buy dialog under
            // it.
            prop.GetComponent<XYUIPropControler>().init(this.transform, dataShop);
        }
        this.gameObject.SetActive(true);
        this.currentIngot = this.transform.FindChild("BG").FindChild("Label").GetComponent(typeof (UILabel)) as UILabel;
    }

    public void onClose(GameObject obj)
    {
        XYUIMainPanelControler.getInstance().close(this.gameObject);
    }

    private void Update()
    {
        // Depends on init having found the label.
        this.currentIngot.text = LocalData.getInstance().getYuanbaoNum().ToString();
    }
}
