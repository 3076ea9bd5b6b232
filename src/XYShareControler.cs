/*
 * Shares game content through ShareSDK and rewards the first successful share. Awake registers the
 * singleton; Start tells ShareSDK which GameObject receives its callbacks and opens the SDK.
 * showShareMenu builds the share payload and routes the outcome to ShareResultHandler, which
 * grants 50 yuanbao only once.
 */
using cn.sharesdk.unity3d;
using System;
using UnityEngine;
using System.Collections;


public class XYShareControler : MonoBehaviour
{

    static XYShareControler _instance;

    // Use this for initialization
    void Start()
    {
        // ShareSDK sends its results to this GameObject by name, so renaming it at runtime would
        // break the callbacks.
        ShareSDK.setCallbackObjectName(gameObject.name);
        ShareSDK.open("api20");
    }

    public static XYShareControler getInstance()
    {
        // Before Awake has run this only logs and still returns null.
        if (_instance == null)
        {
            Debug.LogError("XYShareControleris null");
        }
        return _instance;
    }
    void Awake()
    {
        _instance = this;
    }

    public void showShareMenu(string contents)
    {
        Hashtable content = new Hashtable();
        content["content"] = contents;
        content["image"] = "http://images.example/EE04D07E0040.jpg";
        content["title"] = "天天消西游";
        content["description"] = "天天消西游";
        content["url"] = "http://www.mob.com";
        // The content type is passed as the decimal text of the ContentType.News value.
        content["type"] = Convert.ToString((int)ContentType.News);
        content["siteUrl"] = "http://www.mob.com";
        content["site"] = "ShareSDK";
        content["musicUrl"] = "http://music.example/destdir/Music/2009/20090601/ZuiXuanMinZuFeng20090601119.mp3";
        content["disableSSOWhenAuthorize"] = false;
        content["shareTheme"] = "classic";

        ShareResultEvent whenOperateFinished = new ShareResultEvent(this.ShareResultHandler);
        // The menu is anchored at 100,100 with its arrow pointing up; the outcome arrives in
        // ShareResultHandler.
        ShareSDK.showShareMenu(null, content, 100, 100, MenuArrowDirection.Up, whenOperateFinished);
    }

    /**
  * 分享结果回调
  * @param state	分享操作状态
  * @param type		目标平台
  * @param shareInfo 分享成功后平台返回的信息
  * @param error		分享操作失败后平台返回的错误信息
  * @param end		        分享操作是否完成，无论成功失败取消该回调都会返回true
  */
    public void ShareResultHandler(ResponseState state, PlatformType type, Hashtable shareInfo, Hashtable error, bool end)
    {
        if (state == ResponseState.Success)
        {
            print("share result :");
            print(MiniJSON.jsonEncode(shareInfo));

            // The first-share flag is cleared before the reward is added, so only one share ever
            // pays the 50 yuanbao.
            if (LocalData.getInstance().isFirstShare())
            {
                LocalData.getInstance().trigeFirstShare();
                LocalData.getInstance().addYuanbaoNum(50);
            }
        }
        else if (state == ResponseState.Fail)
        {
            // The error table is read only in the Fail branch; the other states do not touch it.
            print("fail! error code = " + error["error_code"] + "; error msg = " + error["error_msg"]);
        }
        else if (state == ResponseState.Cancel)
        {
            print("cancel !");
        }

    }

    // Update is called once per frame
    void Update()
    {

    }

}
