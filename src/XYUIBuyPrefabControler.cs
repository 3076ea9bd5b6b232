/*
 * Shows a shop item's description and icon and buys it on request; init stores the DataShop entry
 * that buy reads later, so init must run before Buy is clicked.
 */
using UnityEngine;

using LitJson;
public class XYUIBuyPrefabControler : MonoBehaviour {
    DataShop ldata;

    public void init(string num, DataShop data){
        gameObject.SetActive(true);
        ldata = data;
        transform.FindChild ("Tips").GetComponent<UILabel> ().text = data.description;
        transform.FindChild ("Tips").GetComponent<UI2DSprite> ().sprite2D = ResControler.getInstance ().getSprite ("UI/" + data.icon, data.icon);
    }

    void Start () {
        UIEventListener.Get(transform.FindChild("close").gameObject).onClick = close;
        UIEventListener.Get(transform.FindChild("Buy").gameObject).onClick = buy;
    }

    public void close(GameObject obj){
        gameObject.SetActive(false);
    }

    public void buy(GameObject obj){
        // A moneyStyle of 1 is refused with an error log; a moneyStyle of 2 pays totalprice in
        // yuanbao and hides the dialog only when payYuanbao returns true.
        if(ldata.moneyStyle == 1){
            Debug.LogError("商店暂不出售人民币道具");
        }else if(ldata.moneyStyle == 2){
            if(XYPayControler.payYuanbao(this.transform.parent, ldata.totalprice)){
                gameObject.SetActive(false);
            }
        }
    }
}
