/*
 * Downloads one cover through BL_OnlineUI.DownLoadFile, then passes the id to the callback on
 * success or failure alike.
 */
using System;
using UnityEngine;

//缓存模式封面下载
public class BlPicBookDownload : MonoBehaviour
{
    public static BlPicBookDownload _instance = null;

    void Awake()
    {
        _instance = this;
    }

    public void OnLoadPicInfo(string url, string file, int id, Action<int> callBack)
    {
        StartCoroutine(BL_OnlineUI.DownLoadFile(url, file, ok => callBack(id)));
    }
}
