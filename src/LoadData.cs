/*
 * Reads a packed archive and its index from streaming assets into a name-to-text map.
 * loadVirtualFile, started by init, downloads both files and parses the index as JSON records. It
 * slices each record's bytes out of the data file, gunzips them and stores the UTF-8 text under
 * the record's name.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using ICSharpCode.SharpZipLib.GZip;
using Newtonsoft.Json;
using System.Text;
using System;

public class LoadData : MonoBehaviour
{
    const string mapFileName = "res1.db";
    const string dataFileName = "res.db";

    /// <summary>
    /// n is the entry name, o its byte offset in the data file and l its byte length.
    /// </summary>
    private struct VirtualFile
    {
        public string n;
        public int o;
        public int l;

    }

    private Dictionary<string, string> vfMap = new Dictionary<string, string>();
    void Start()
    {

    }

    void Update()
    {
    }
    void init() {
        StartCoroutine(loadVirtualFile());
    }
    IEnumerator loadVirtualFile() {

        string prePath = string.Empty;
        // On Android the streaming assets path already works as a URL for WWW; other platforms
        // need the file scheme.
        if (Application.platform == RuntimePlatform.Android)
        {
            prePath = Application.streamingAssetsPath;
        }
        else {
            prePath = "file://" + Application.streamingAssetsPath;
        }

        WWW wwwData = new WWW(prePath + "/" + "res.db");
        yield return wwwData;
        byte[] dataBytes = new byte[wwwData.bytes.Length];
        wwwData.bytes.CopyTo(dataBytes, 0);

        WWW wwwMap = new WWW(prePath + "/" + "res1.db");
        yield return wwwMap;
        byte[] mapBytes = new byte[wwwMap.bytes.Length];
        wwwMap.bytes.CopyTo(mapBytes, 0);

        IList<VirtualFile> vfList = JsonConvert.DeserializeObject<IList<VirtualFile>>(Encoding.UTF8.GetString(mapBytes));

        for (int index = 0; index < vfList.Count; index++)
        {
            VirtualFile vf = vfList[index];
            byte[] bytes = new byte[vf.l];
            Array.Copy(dataBytes, vf.o, bytes, 0, vf.l);
            string vfStr = unzipBytes(bytes);
            // Dictionary.Add throws on a repeated name, which stops the rest of the load.
            vfMap.Add(vf.n, vfStr);
        }
    }
    string unzipBytes(byte[] bytes) {

        MemoryStream ms = new MemoryStream(bytes);
        GZipInputStream gzip = new GZipInputStream(ms);

        MemoryStream unMs = new MemoryStream();
        int size = 0;
        byte[] unData = new byte[4096];
        // Reads in 4096-byte chunks until the stream reports no more data.
        while ((size = gzip.Read(unData, 0, unData.Length)) != 0)
        {
            unMs.Write(unData, 0, size);
        }
        unMs.Close();
        return Encoding.UTF8.GetString(unMs.ToArray());
    }

}
