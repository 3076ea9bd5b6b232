/*
 * Copies the two resource files from streaming assets to persistent storage. Once both have been
 * written, it calls DataSource.InitDataSource on this object. Awake hides the tip UI and starts
 * one BeginLoader coroutine per file, and the shared loadFileNum counter decides when the last
 * copy has finished.
 */
using UnityEngine;
using System.Collections;
using System.IO;
public class LoadScene : MonoBehaviour
{
    string[] fileName = new string[] {"res.db","res1.db"};
    private int loadFileNum;
    private bool isDebugMode=true;
    void Start()
    {
    }

    void Awake()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            isDebugMode = false;
        }
        transform.root.FindChild("UITips").GetComponent<XYUITipsControler>().showTip(false);
        for (int i=0;i<fileName.Length;i++ )
        {
            string filePath;
            if (Application.platform == RuntimePlatform.Android)
            {
                filePath = Application.streamingAssetsPath + "/" + fileName[i];
            }
            else
            {
                filePath = "file://" + Application.streamingAssetsPath + "/" + fileName[i];
            }
            // Debug mode, on by default and off on Android, always copies. Otherwise a file is
            // copied only when File.Exists reports no file at the built path.
            if (!(isDebugMode == false && File.Exists(filePath) == true))
            {
                StartCoroutine(BeginLoader(filePath, fileName[i]));
            }
        }

    }



    IEnumerator BeginLoader(string filePath, string file)
    {
        //加载文件
        WWW www = new WWW(filePath);
        yield return www;
        //保存到Application.persistentDataPath
        FileStream sw = new FileStream(Application.persistentDataPath + "/" + file, FileMode.Create);
        sw.Write(www.bytes, 0, www.bytes.Length);
        // Adds one for each finished download, so init waits until every file has counted.
        loadFileNum = www.isDone == true ? loadFileNum+=1:loadFileNum+=0;
        sw.Close();
        if (loadFileNum == fileName.Length)
        {
            transform.GetComponent<DataSource>().InitDataSource();
        }
    }
}
