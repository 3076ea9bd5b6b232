/*
 * Remembers one collection entry and opens the detail popup for it when its object is clicked.
 */
using UnityEngine;

public class XYTujianItem : MonoBehaviour
{

    private DataAtlas data;

    public void init(int _id)
    {
        data = DataSource.mapAtlas[_id];
        UIEventListener.Get(this.gameObject).onClick = onClick;
    }

    private void onClick(GameObject obj)
    {
        //打开详细提示界面
        transform.root.FindChild("UIPanel").FindChild("UITujian").FindChild("XYUI_TujianPop").GetComponent<XYTujianPop>().init(data);
    }
}
