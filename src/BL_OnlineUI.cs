/*
 * Runs the Canvas's loading screen and its downloads: helpers show, hide or retitle named
 * children, and the download methods start coroutines that save covers, pages and audio into a
 * given folder, then report through callbacks. DownLoadFile is the shared step: a file already on
 * disk counts as success without a request; otherwise the body is written and the callback gets
 * true, or false on a network or HTTP error. Loaded audio goes onto the current cover's
 * AudioSource and plays at once.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;
using Text = UnityEngine.UI.Text;

//Canvas上的加载界面,封面、绘本页和音频下载
public class BL_OnlineUI : MonoBehaviour
{
    public static BL_OnlineUI _instance = null;

    void Awake()
    {
        _instance = this;
    }

    public void LoadingPageBool(string name, bool show)
    {
        // Finds direct children by name, hidden ones included, so a page made inactive can be
        // shown again.
        transform.Find(name).gameObject.SetActive(show);
    }

    public void LoadingUIbool(string name, bool show)
    {
        LoadingPageBool(name, show);
    }

    public void LoadingTitleTraget(string name, string title)
    {
        transform.Find(name).GetComponent<Text>().text = title;
    }

    public void LoadingHideBool(string name, string parent, bool hide)
    {
        // The parent must be active for GameObject.Find to find it; hide true deactivates the
        // child.
        GameObject.Find(parent).transform.Find(name).gameObject.SetActive(!hide);
    }

    //页面倒计时消失
    public void LoadingPageTime(float seconds)
    {
        StartCoroutine(LoadingPageHide(seconds));
    }

    private IEnumerator LoadingPageHide(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        LoadingPageBool("LoadingPicBookPage", false);
    }

    //封面下载后回调绘本ID
    public void DownCoverImgCreate(string url, int id, string path, int index)
    {
        // The file is path plus id plus .jpg, e.g. id 12 in covers/ gives covers/12.jpg;
        // callBack(id) runs whether or not the download worked.
        StartCoroutine(DownLoadFile(url, path + id + ".jpg", ok => BL_Content_BookTrack._instance.callBack(id)));
    }

    public void DownImgCreate(string url, int page, string path)
    {
        StartCoroutine(DownLoadFile(url, path + page + ".jpg", ok => { }));
    }

    public void DownCoverAudioCreate(string url, int i, string path, Action<bool, string, int, string> done)
    {
        StartCoroutine(DownLoadFile(url, path + i + ".mp3", ok => done(ok, i + ".mp3", i, path)));
    }

    //音频加载到绘本封面的AudioSource并播放
    public void OnloadCoverAudio(string audioData, int i, string path)
    {
        StartCoroutine(OnloadAudio(path + audioData));
    }

    private IEnumerator OnloadAudio(string file)
    {
        using (UnityWebRequest uwr = UnityWebRequestMultimedia.GetAudioClip(file, AudioType.MPEG))
        {
            yield return uwr.SendWebRequest();

            if (uwr.isNetworkError || uwr.isHttpError)
            {
                Debug.Log(uwr.error);
                yield break;
            }
            AudioSource audio = BL_Audio_Manger.BookAudio();
            audio.clip = DownloadHandlerAudioClip.GetContent(uwr);
            audio.Play();
        }
    }

    //本地已有同名文件则保留,否则下载
    public static IEnumerator DownLoadFile(string url, string file, Action<bool> done)
    {
        if (File.Exists(file))
        {
            done(true);
            yield break;
        }
        using (UnityWebRequest uwr = UnityWebRequest.Get(url))
        {
            yield return uwr.SendWebRequest();

            if (uwr.isNetworkError || uwr.isHttpError)
            {
                Debug.Log(uwr.error);
                done(false);
                yield break;
            }
            // Written only after a successful response, so a failed request leaves no file and the
            // next call tries again.
            File.WriteAllBytes(file, uwr.downloadHandler.data);
            done(true);
        }
    }
}
