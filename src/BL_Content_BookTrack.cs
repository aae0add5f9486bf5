/*
 * Builds the image-tracking targets for the picture-book covers. Once a cover is recognised, it
 * also loads that book's pages, audio and reader prefab. Start picks the cover cache folder and,
 * by the offline or online switch, either registers cached covers at once or runs OnLoadJsonCon,
 * which downloads covers over several frames. In redis mode, finished covers reach OnLoadTarget
 * through callBack (and ConvertTargetPic on phone builds). OnLoadTarget counts them and, when its
 * count or id matches totalCount, creates one tracked target per JSON result and calls
 * TargetOnLoadSucceed. Recognition by BL_OnTrack_Book then enters OnLoadPicBookAll, which runs
 * OnLoadPicBookImg, BL_Loading_Picbook_Img, LoadAudio and OnLoadingScene in that order before
 * OnLoadPicBookObject instantiates the reader.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using EasyAR;
using LitJson;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using Image = UnityEngine.UI.Image;
using Slider = UnityEngine.UI.Slider;
using Text = UnityEngine.UI.Text;

/// <summary>
/// 绘本的对象池
///
/// mp3音频下载
/// 绿色面板播放业务
///
///
/// </summary>
public class BL_Content_BookTrack : MonoBehaviour
{
    //-----------上传对象本概念------------//
    public static BL_Content_BookTrack _instance = null;
    //-----------上传对象本概念------------//

    private GameObject loadingSlider;
    /// <summary>
    /// The progress label and slider are looked up only in the open_pinghu view; otherwise both
    /// stay null and OnLoadJsonCon logs instead of showing progress.
    /// </summary>
    private Text loadingNum;

    /// <summary>
    /// Folder where covers are cached as &lt;book id&gt;.jpg; Start sets it only on Android, iPhone
    /// and the Windows editor, so on other platforms it stays null.
    /// </summary>
    private string ImageHotLoad;

    /// <summary>
    /// Number of picture books, read from the JSON data field totalCount; cover counters are
    /// compared with it and every target-building loop runs this many times.
    /// </summary>
    public int totalCount;
    /// <summary>
    /// Incremented each time a book's last page starts its audio download in
    /// LoadAddActivePicbookScene.
    /// </summary>
    public static int picBookLoadCount;

    /// <summary>
    /// Redis-mode count of covers reported to OnLoadTarget.
    /// </summary>
    private int downCount = 0;

    /// <summary>
    /// Holds the most recent target from CreateTarget; each building loop overwrites it.
    /// </summary>
    private BL_OnTrack_Book targetBehaviour;

    private ImageTrackerBehaviour tracker;

    const string title = "请输入EasyARKey";

    /// <summary>
    /// Placeholder text that Awake looks for in the EasyAR key.
    /// </summary>
    const string boxtitle = "===PLEASE ENTER YOUR KEY HERE===";

    const string keyMessage = "Steps to create the key for this sample:\n"
                              + "  1. login www.easyar.com\n"
                              + "  2. create app with\n"
                              + "      Name: HelloARMultiTarget-MultiTracker (Unity)\n"
                              + "      Bundle ID: cn.easyar.samples.unity.helloarmultitarget.mt\n"
                              + "  3. find the created item in the list and show key\n"
                              + "  4. replace all text in TextArea with your key";

    /// <summary>
    /// Gets one entry per OnLoadTarget call that found a tracker; its Count is compared with
    /// totalCount before config.blar is saved.
    /// </summary>
    private List<int> listTargetPic = new List<int>();

    /// <summary>
    /// Starts at -1 so the first counted call adds 0.
    /// </summary>
    private int targetPicIndex = -1;

    void Awake()
    {
        // Logs an error while the scene's EasyAR key still contains the placeholder; loading
        // continues either way.
        if (FindObjectOfType<EasyARBehaviour>().Key.Contains(boxtitle))
        {
            Debug.LogError("请输入EasyARKey " + keyMessage);
        }
    }

    /// <summary>
    /// Creates an empty object at the origin carrying a BL_OnTrack_Book target and an AudioSource,
    /// returning the target through the out parameter; callers pass the targetBehaviour field.
    /// </summary>
    private void CreateTarget(string targetName, out BL_OnTrack_Book targetBehaviour)
    {
        GameObject targetObj = new GameObject(targetName);
        targetObj.transform.localPosition = Vector3.zero;
        targetBehaviour = targetObj.AddComponent<BL_OnTrack_Book>();
        targetObj.AddComponent<AudioSource>(); //创建音频播放
    }

    void Start()
    {
        // The singleton is set first because callBack, download handlers and BL_OnTrack_Book reach
        // this object through _instance.
        _instance = this;
        if (
            Application.platform == RuntimePlatform.Android
            || Application.platform == RuntimePlatform.WindowsEditor
        )
        {
            ImageHotLoad = Application.persistentDataPath + "/ImageOnline/";
        }
        if (
            Application.platform == RuntimePlatform.IPhonePlayer
            || Application.platform == RuntimePlatform.WindowsEditor
        )
        {
            ImageHotLoad = Application.persistentDataPath + "/ImageOnline/";
        }
        // The cache folder must exist before covers are written to it or read from it.
        BL_File_Manager.BL_CreatePath(ImageHotLoad);

        if (GameManage._instance.BL_picBookOL == BL_OnlineLocalSwitch.localPicBook)
        {
            Debug.Log("开启离线模式");
            string value = "/ImageOnline/";
            // A true result is treated as the folder being absent and nothing is registered;
            // otherwise targets are built from the cached covers.
            if (BL_File_Manager.BL_FileCreate(value))
            {
                Debug.Log("无文件夹");
            }
            else
            {
                Debug.Log("有文件夹");
                totalCount = BL_Json_Manager.PicBook_Data("data", "totalCount");
                Debug.Log(totalCount + "-=-=-=-laji");
                // Passes totalCount as the book id so the equality check in OnLoadTarget holds on
                // this single call; with 12 books, OnLoadTarget(12) compares 12 == 12 and builds
                // all twelve targets.
                OnLoadTarget(totalCount);
            }
        }
        if (GameManage._instance.BL_picBookOL == BL_OnlineLocalSwitch.onlinePicBook)
        {
            totalCount = BL_Json_Manager.PicBook_Data("data", "totalCount");
            // Online mode reads the count first, since OnLoadJsonData compares it with the saved
            // count.
            OnLoadJsonData();
        }
    }

    /// <summary>
    /// Decides whether covers must be downloaded: a saved totalNum equal to the current totalCount,
    /// or checkTrue set by an earlier finished load, skips straight to building targets from the
    /// cache, and anything else starts the download coroutine.
    /// </summary>
    public void OnLoadJsonData()
    {
        if (File.Exists(Application.persistentDataPath + "/config.blar"))
        {
            int num = DownTool._Instance.Load<int>(
                Application.persistentDataPath + "/config.blar",
                "totalNum"
            );

            // A changed book count, such as 12 saved but 13 now, falls through so the covers are
            // fetched again.
            if (totalCount == num)
            {
                Debug.Log("已加载完毕封面无需再检测");

                TargetConfigBlarTrue();
                return;
            }
        }
        else
        {
            Debug.Log("首次加载");
        }

        if (BL_GlobalData._instance.checkTrue)
        {
            TargetConfigBlarTrue();
            return;
        }

        StartCoroutine(OnLoadJsonCon());
    }

    /// <summary>
    /// Downloads cover images one book at a time, yielding between steps so the work is spread over
    /// several frames and the progress display can redraw.
    /// </summary>
    private IEnumerator OnLoadJsonCon()
    {
        yield return null;

        //开始进度条显示
        int index = 1; //需要显示图片页面

        //第二种加载方式(html方式)
        if (GameManage._instance.BL_viewSwitch == BL_ViewSwitch.open_pinghu)
        {
            // The progress widgets exist only in the open_pinghu view, so they are looked up only
            // there.
            loadingSlider = GameObject.Find("LoadingSlider");
            loadingNum = GameObject.Find("LoadingNum").GetComponent<Text>();
        }

        for (int i = 0; i < totalCount; i++)
        {
            //下载总数对照
            yield return null;
            if (loadingSlider == null)
            {
                Debug.Log("进度条为空");
            }
            else
            {
                loadingNum.text = string.Format("绘本加载进度:{0,1}", i, totalCount);

                if (GameManage._instance.BL_viewSwitch == BL_ViewSwitch.open_pinghu)
                {
                    // Shows the fraction of books started: i=3 of 12 gives 0.25, and the last book
                    // shows 11/12 because i stops at totalCount-1.
                    loadingSlider.GetComponent<Slider>().value = (float)i / totalCount;
                }
            }

            yield return null;
            //下载总数对照
            DebugWrite.Log(i + "绘本总数累积" + totalCount);

            //url绘本封面图链接
            yield return null;

            string picBookImgUrl = BL_Json_Manager.PicBook_Results("results", i, "coverImgUrl");

            yield return null;
            // Book id of the i-th results entry; a non-numeric id throws and ends the coroutine.
            int picBookId = int.Parse(BL_Json_Manager.PicBook_Results("results", i, "id"));
            Debug.Log(picBookId + "获取的书本ID");

            yield return null;
            Debug.Log("开启文件下载");

            #region 只检测文件名模式
            if (GameManage._instance.BL_targetDown == BL_TargetDown.checkFileName)
            {
                // index starts at 1 and is raised first, so the first book passes 2, the second 3,
                // and so on.
                index++;

                //先检测文件名是否相同下载,这个是最简单的重复检测模式

                //绘本图地址->本地图ID
                BL_OnlineUI._instance.DownCoverImgCreate(
                    picBookImgUrl,
                    picBookId,
                    ImageHotLoad,
                    index
                );
            }
            #endregion

            #region redis缓存模式
            // In redis mode the cover is saved as <id>.jpg in the cache folder and callBack
            // receives the id when it is ready.
            if (GameManage._instance.BL_targetDown == BL_TargetDown.redis)
            {
                //先检测文件名是否相同下载

                BlPicBookDownload._instance.OnLoadPicInfo(
                    picBookImgUrl,
                    ImageHotLoad + picBookId + ".jpg",
                    picBookId,
                    callBack
                );
            }
            #endregion

            yield return null;
        }
    }

    public void callBack(int bookId)
    {
        // Phone builds mirror the cover before registering it; robot builds register it as
        // downloaded.
        if (GameManage._instance.BL_phoneSwitch == BL_PhonePicBook.phone)
        {
            StartCoroutine(ConvertTargetPic(bookId));
        }
        if (GameManage._instance.BL_phoneSwitch == BL_PhonePicBook.robot)
        {
            Debug.Log("回调成功" + downCount);
            OnLoadTarget(bookId);
        }
    }

    private IEnumerator ConvertTargetPic(int bookId)
    {
        // Reloads the cached cover from disk, mirrors it horizontally and writes it back over the
        // same file as JPEG before registering it.
        if (File.Exists(Application.persistentDataPath + "/ImageOnline/" + bookId + ".jpg"))
        {
            using (
                UnityWebRequest uwr = UnityWebRequestTexture.GetTexture(
                    Application.persistentDataPath + "/ImageOnline/" + bookId + ".jpg"
                )
            )
            {
                yield return uwr.SendWebRequest();

                // A failed read only logs, so OnLoadTarget is not called and this cover is not
                // counted.
                if (uwr.isNetworkError || uwr.isHttpError)
                {
                    Debug.Log(uwr.error);
                }
                else
                {
                    yield return null;

                    Texture2D texture = DownloadHandlerTexture.GetContent(uwr);
                    yield return null;
                    Texture2D t2dConvert = BL_ConvertTransform.horizontalFlipPic(texture);

                    yield return null;

                    // The mirrored image replaces the original file, so SetupWithImage later reads
                    // the mirrored version.
                    DownTool._Instance.CreatFile(
                        Application.persistentDataPath + "/ImageOnline/",
                        bookId + ".jpg",
                        t2dConvert.EncodeToJPG()
                    );

                    OnLoadTarget(bookId);
                }
            }
        }
        else
        {
            // A missing cover is registered as it is, without conversion.
            OnLoadTarget(bookId);
            Debug.Log("加载成功3");
        }
    }

    public void OnLoadTarget(int bookId)
    {
        // Counts one finished cover and, once the count for the active mode reaches totalCount,
        // creates every tracked target; the tracker is chosen by object name for the current
        // tracker mode.
        ImageTrackerBehaviour robotImageTracker = null; //对象池

        foreach (
            ImageTrackerBehaviour trackerBehaviour
            in FindObjectsOfType<ImageTrackerBehaviour>()
        )
        {
            // faceBook, quality and performance select ImageTracker-1, -2 and -3; if several
            // objects share the name, the last one found is used.
            if (
                GameManage._instance.BL_trackerMode == BL_TrackerMode.faceBook
                && trackerBehaviour.name == "ImageTracker-1"
            )
            {
                robotImageTracker = trackerBehaviour;
            }

            if (
                GameManage._instance.BL_trackerMode == BL_TrackerMode.quality
                && trackerBehaviour.name == "ImageTracker-2"
            )
            {
                robotImageTracker = trackerBehaviour;
            }

            if (
                GameManage._instance.BL_trackerMode == BL_TrackerMode.performance
                && trackerBehaviour.name == "ImageTracker-3"
            )
            {
                robotImageTracker = trackerBehaviour;
            }
        }

        // With no matching tracker the call returns before counting, so this cover never adds to
        // the counters.
        if (!robotImageTracker)
        {
            return;
        }

        // Limits the tracker to one simultaneously tracked target, so only one book cover is
        // followed at a time.
        robotImageTracker.SimultaneousNum = 1;


        #region 不知道为啥+++-++导致无法读取

        // targetPicIndex counts calls, and reaching totalCount saves the count that OnLoadJsonData
        // compares on the next start.
        targetPicIndex++;

        listTargetPic.Add(targetPicIndex);

        if (listTargetPic.Count == totalCount)
        {
            //保存链接数量到本地map
            Debug.Log("已获取全部封面" + totalCount);
            DownTool._Instance.Save<int>(
                Application.persistentDataPath + "/config.blar",
                totalCount,
                "totalNum"
            );
        }
        #endregion

        Debug.Log("加载成功2");

        Debug.Log(totalCount + "-=-=-=-" + bookId);

        #region 文件名检测模式

        //离线回调

        if (
            GameManage._instance.BL_targetDown == BL_TargetDown.checkFileName
            && GameManage._instance.BL_phoneSwitch == BL_PhonePicBook.robot
            && totalCount == bookId--
        )
        {
            // The post-decrement compares the original bookId and then lowers it, so when this
            // robot branch builds the targets the local branch below sees bookId-1 and does not
            // build them twice; with 12 books, 12 == 12 passes here and 12 == 11 fails below. The
            // decrement runs only when both checks before it hold.
            Debug.Log("加载成功离线模式");
            // Frees unreferenced assets and memory before the batch of target images is set up.
            Resources.UnloadUnusedAssets();
            System.GC.Collect();

            for (int i = 0; i < totalCount; i++)
            {
                //绘本ID->ImageTarget
                int picBookId = int.Parse(
                    BL_Json_Manager.PicBook_Results("results", i, "id")
                );

                // The object name carries the book id, while the target name given to
                // SetupWithImage is the row index i, which BL_OnTrack_Book parses back to find the
                // same results entry.
                CreateTarget("namecard" + picBookId, out targetBehaviour);

                targetBehaviour.Bind(robotImageTracker);

                //加载本地路径
                targetBehaviour.SetupWithImage(
                    ImageHotLoad + picBookId + ".jpg",
                    StorageType.Absolute,
                    i.ToString(),
                    new Vector2()
                );

                Debug.Log("加载成功离线模式2");
                // TargetOnLoadSucceed runs once, after the last target; with totalCount 0 the loop
                // is skipped and it is not called.
                if (i + 1 == totalCount)
                {
                    Debug.Log("加载成功离线模式3");
                    TargetOnLoadSucceed();
                }
            }
        }

        //绘本本地加载模式
        if (
            GameManage._instance.BL_targetDown == BL_TargetDown.checkFileName
            && GameManage._instance.BL_picBookOL == BL_OnlineLocalSwitch.localPicBook
        )
        {
            //总数对应本地加载
            if (totalCount == bookId)
            {
                // Reached from Start with bookId equal to totalCount; phone builds get here
                // without the decrement above.
                Debug.Log("加载成功1");
                Resources.UnloadUnusedAssets();
                System.GC.Collect();

                for (int i = 0; i < totalCount; i++)
                {
                    //绘本ID->ImageTarget
                    int picBookId = int.Parse(
                        BL_Json_Manager.PicBook_Results("results", i, "id")
                    );

                    CreateTarget("namecard" + picBookId, out targetBehaviour);

                    targetBehaviour.Bind(robotImageTracker);

                    //加载本地路径
                    targetBehaviour.SetupWithImage(
                        ImageHotLoad + picBookId + ".jpg",
                        StorageType.Absolute,
                        i.ToString(),
                        new Vector2()
                    );

                    if (i + 1 == totalCount)
                    {
                        TargetOnLoadSucceed();
                    }
                }
            }
        }

        //连接模式
        if (
            GameManage._instance.BL_targetDown == BL_TargetDown.checkFileName
            && GameManage._instance.BL_phoneSwitch == BL_PhonePicBook.phone
            && GameManage._instance.BL_picBookOL == BL_OnlineLocalSwitch.onlinePicBook
        )
        {
            // Online phone builds create the targets only on a call whose bookId equals
            // totalCount.
            if (totalCount == bookId)
            {
                Debug.Log("加载成功1");
                Resources.UnloadUnusedAssets();
                System.GC.Collect();

                for (int i = 0; i < totalCount; i++)
                {
                    //绘本ID->ImageTarget
                    int picBookId = int.Parse(
                        BL_Json_Manager.PicBook_Results("results", i, "id")
                    );

                    CreateTarget("namecard" + picBookId, out targetBehaviour);

                    targetBehaviour.Bind(robotImageTracker);

                    //加载网络路径->本地缓存
                    //加载本地路径
                    targetBehaviour.SetupWithImage(
                        ImageHotLoad + picBookId + ".jpg",
                        StorageType.Absolute,
                        i.ToString(),
                        new Vector2()
                    );

                    DebugWrite.Log("已生成物体标识图" + i);
                    if (i + 1 == totalCount)
                    {
                        TargetOnLoadSucceed();
                    }
                }
            }
        }
        #endregion

        #region 二级缓存回调模式

        //redis模式
        if (GameManage._instance.BL_targetDown == BL_TargetDown.redis)
        {
            // downCount counts each cover once, so the targets are created after the last one.
            downCount++;
            Debug.Log(totalCount + downCount);

            //封面全部缓存后执行
            if (totalCount == downCount)
            {
                // With 12 books the twelfth report raises downCount to 12 and builds the targets;
                // earlier reports only count.
                Debug.Log("加载成功1");
                Resources.UnloadUnusedAssets();
                System.GC.Collect();

                for (int i = 0; i < totalCount; i++)
                {
                    //绘本ID->ImageTarget
                    int picBookId = int.Parse(
                        BL_Json_Manager.PicBook_Results("results", i, "id")
                    );

                    CreateTarget("namecard" + picBookId, out targetBehaviour);

                    targetBehaviour.Bind(robotImageTracker);


                    //加载本地路径
                    targetBehaviour.SetupWithImage(
                        ImageHotLoad + picBookId + ".jpg",
                        StorageType.Absolute,
                        i.ToString(),
                        new Vector2()
                    );

                    DebugWrite.Log("已生成物体标识图" + i);
                    if (i + 1 == totalCount)
                    {
                        TargetOnLoadSucceed();
                    }
                }
            }
        }

        #endregion
    }

    public void TargetConfigBlarTrue()
    {
        // Builds every target straight from covers already cached in ImageHotLoad, with no
        // counting or downloading, after config.blar or checkTrue shows an earlier load finished;
        // the tracker lookup and row-index target names match OnLoadTarget.
        ImageTrackerBehaviour robotImageTracker = null; //对象池

        foreach (
            ImageTrackerBehaviour trackerBehaviour
            in FindObjectsOfType<ImageTrackerBehaviour>()
        )
        {
            if (
                GameManage._instance.BL_trackerMode == BL_TrackerMode.faceBook
                && trackerBehaviour.name == "ImageTracker-1"
            )
            {
                robotImageTracker = trackerBehaviour;
            }

            if (
                GameManage._instance.BL_trackerMode == BL_TrackerMode.quality
                && trackerBehaviour.name == "ImageTracker-2"
            )
            {
                robotImageTracker = trackerBehaviour;
            }

            if (
                GameManage._instance.BL_trackerMode == BL_TrackerMode.performance
                && trackerBehaviour.name == "ImageTracker-3"
            )
            {
                robotImageTracker = trackerBehaviour;
            }
        }

        if (!robotImageTracker)
        {
            return;
        }

        robotImageTracker.SimultaneousNum = 1;
        Resources.UnloadUnusedAssets();
        System.GC.Collect();

        for (int i = 0; i < totalCount; i++)
        {
            //绘本ID->ImageTarget
            int picBookId = int.Parse(BL_Json_Manager.PicBook_Results("results", i, "id"));

            CreateTarget("namecard" + picBookId, out targetBehaviour);

            targetBehaviour.Bind(robotImageTracker);

            //加载本地路径
            targetBehaviour.SetupWithImage(
                ImageHotLoad + picBookId + ".jpg",
                StorageType.Absolute,
                i.ToString(),
                new Vector2()
            );
            DebugWrite.Log("已生成物体标识图" + i);
            if (i + 1 == totalCount)
            {
                TargetOnLoadSucceed();
            }
        }
    }

    #region 绘本加载对接

    //绘本封面加载后回调
    public void TargetOnLoadSucceed()
    {
        // Ends the loading phase by swapping the loading screen for the scan view.
        Debug.Log("hello");
        if (GameManage._instance.BL_loadingPicChange == BL_LoadingPicChange.loadingPage)
        {
            // In loadingPage mode this flag makes later OnLoadJsonData calls skip the download and
            // build from the cache.
            if (BL_GlobalData._instance.checkTrue == false)
            {
                BL_GlobalData._instance.checkTrue = true;
            }
        }

        BL_OnlineUI._instance.LoadingUIbool("LoadingUI", false);

        if (GameManage._instance.BL_picBookOL == BL_OnlineLocalSwitch.localPicBook)
        {
            BL_OnlineUI._instance.LoadingHideBool("LocalText", "Canvas", true);
        }

        //扫描面板隐藏
        BL_OnlineUI._instance.LoadingHideBool("FaceBackground", "Canvas", true);
    }

    //绘本加载进度条
    public void OnLoadPicBookAll(int targetName)
    {
        //重复加载场景
        GameManage.repeatPicbook = false;

        //重复加载场景移除
        if (GameManage._instance.BL_phoneSwitch == BL_PhonePicBook.robot)
        {
            // Before another book loads, the previous reader is removed; its prefab was
            // instantiated by OnLoadPicBookObject and so carries the (Clone) suffix, and both
            // objects are destroyed only when the manager object exists. repeatPicbook was reset
            // above, so BL_OnTrack_Book treats the next sighting of this book as the same book.
            GameObject Result = GameObject.Find("GameManage_Robot(Clone)");
            GameObject Result2 = GameObject.Find("BookPro_Robot(Clone)");

            Debug.Log(Result2, Result);

            if (Result == null)
            {
                Debug.Log("首次加载绘本功能暂不启用");
            }
            else
            {
                Debug.Log("检测到已存在绘本");

                Destroy(Result);
                Destroy(Result2);
                Resources.UnloadUnusedAssets();
                System.GC.Collect();
            }
        }
        if (GameManage._instance.BL_phoneSwitch == BL_PhonePicBook.phone)
        {
            // Phone builds search for their own prefab names.
            GameObject Result = GameObject.Find("GameManage2(Clone)");
            GameObject Result2 = GameObject.Find("BookPro 2 1(Clone)");
            Debug.Log(Result2, Result);

            if (Result == null)
            {
                Debug.Log("首次加载绘本功能暂不启用");
            }
            else
            {
                Debug.Log("检测到已存在绘本");

                Destroy(Result);
                Destroy(Result2);
                Resources.UnloadUnusedAssets();
                System.GC.Collect();
            }
        }

        DebugWrite.Log(targetName);
        //绘本总数
        int totalCount = BL_Json_Manager.PicBook_Data("data", "totalCount");

        //绘本ID
        for (int i = 0; i < totalCount; i++)
        {
            // Starts the page coroutine only when targetName is a row index from 0 to
            // totalCount-1; any other value loads nothing. totalCount here is a local read from
            // the JSON, not the field.
            if (targetName == i)
            {
                DebugWrite.Log(targetName + "-=-=-=-" + i);

                StartCoroutine(OnLoadPicBookImg(i));
            }
        }
    }

    public void OnLoadPicBookLocal(int targetName) { }

    //加载每个绘本分页得信息
    private IEnumerator OnLoadPicBookImg(int i)
    {
        //绘本ID
        int pageValue = 0;
        // The id and row index are stored in GameManage statics: BL_Loading_Picbook_Img builds the
        // content folder from the id and BL_OnTrack_Book compares it to detect a book change.
        int picBookId = int.Parse(BL_Json_Manager.PicBook_Results("results", i, "id"));

        GameManage.picBookCountNum = picBookId;
        GameManage.PicBookTargetNum = i;

        DebugWrite.Log("检测到已知绘本,进行加载" + GameManage.picBookCountNum + "I的数值" + i);

        //id内容页特定页图片总数

        JsonData picbookCount = BL_Json_Manager.PicBook_Detail_Count(i, "detail");

        DebugWrite.Log("内容页总数" + picbookCount.Count);

        //绘本分页
        yield return null;
        // Each detail entry is one page; every page receives the same book-level audio url from
        // results.
        for (int PicBookNum = 0; PicBookNum < picbookCount.Count; PicBookNum++)
        {
            //绘本图片路径
            string picBookDetailImg = BL_Json_Manager.PicBook_Detail(
                "detail",
                i,
                "img",
                PicBookNum
            );

            DebugWrite.Log("获取绘本图片路径" + picBookDetailImg);

            string picBookDetailMp3 = BL_Json_Manager.PicBook_Results("results", i, "url");
            //内容页地址
            DebugWrite.Log("获取绘本音频路径" + picBookDetailMp3);

            //绘本加载
            _instance.BL_Loading_Picbook_Img(
                PicBookNum,
                picBookDetailImg,
                picBookDetailMp3,
                "picBookContent",
                picbookCount.Count
            );
            pageValue = 0;
            DebugWrite.Log("绘本页" + pageValue + "加载完毕");
        }
    }

    //绘本加载(图片路径,第几列,内容地址,分页名)
    public void BL_Loading_Picbook_Img(
        int i,
        string detailImgPath,
        string detailMp3Path,
        string trackName,
        int picBookCount
    )
    {
        //本地内容路径

        string PicBookLoadContent =
            Application.persistentDataPath + "/ImageOnlineContent/" + GameManage.picBookCountNum + "/";

        //创建本地内容路径
        DebugWrite.Log("加载路径");
        // Content is saved under ImageOnlineContent/<book id>/ using the id set by
        // OnLoadPicBookImg, which therefore has to run first.
        string BL_SaveContentPath = BL_File_Manager.BL_CreatePath(PicBookLoadContent);

        DebugWrite.Log("创建路径");

        #region 词条加载

        #region 绘本图加载
        // Page i's image is downloaded into that folder under index i.
        BL_OnlineUI._instance.DownImgCreate(detailImgPath, i, BL_SaveContentPath);

        #endregion

        #region 绘本场景加载
        //绘本音频加载
        LoadAddActivePicbookScene(picBookCount, i, detailMp3Path, PicBookLoadContent);

        #endregion

        #endregion

        DebugWrite.Log("场景重复加载判断");
    }

    //绘本内容页面和音频
    public void LoadAddActivePicbookScene(
        int picBookCount,
        int i,
        string detailMp3Path,
        string PicBookLoadContent
    )
    {
        // The count drops by one, so audio starts at the last page index; for example 5 pages
        // start audio at i=4 and pass 5 on.
        picBookCount--;
        DebugWrite.Log(picBookCount + "加载的场景" + i);
        if (i == picBookCount)
        {
            // Counts books whose audio download has started.
            picBookLoadCount++;

            DebugWrite.Log("不能重复加载场景");

            DebugWrite.Log("加载绘本页完毕");

            i++;
            StartCoroutine(LoadAudio(i, detailMp3Path, PicBookLoadContent));
        }
    }

    /// <summary>
    /// Waits one frame, then downloads the book audio into the content folder; audioBool is the
    /// completion callback.
    /// </summary>
    private IEnumerator LoadAudio(int i, string detailMp3Path, string PicBookLoadContent)
    {
        Debug.Log("音频文件名" + i);
        yield return null;
        BL_OnlineUI._instance.DownCoverAudioCreate(
            detailMp3Path,
            i,
            PicBookLoadContent,
            audioBool
        );
        DebugWrite.Log("下载音频" + i);
    }

    public void audioBool(bool aBool, string audioData, int i, string savePath)
    {
        // Runs the rest as a coroutine so loading the audio and changing scenes happen over the
        // following frames.
        StartCoroutine(OnLoadingScene(aBool, audioData, i, savePath));
    }

    IEnumerator OnLoadingScene(bool aBool, string audioData, int i, string savePath)
    {
        yield return null;
        BL_OnlineUI._instance.OnloadCoverAudio(audioData, i, savePath);
        DebugWrite.Log("加载音频" + i);

        yield return null;

        #region 场景切换

        // With exactly two scenes loaded, the scene with build index 2 is unloaded asynchronously;
        // the unload is not awaited before the reader is created.
        if (SceneManager.sceneCount == 2)
        {
            SceneManager.UnloadSceneAsync(2);
        }

        yield return null;

        OnLoadPicBookObject();

        #endregion

        DebugWrite.Log("加载绘本场景" + i);
    }

    //绘本物体加载
    public void OnLoadPicBookObject()
    {
        // Instantiates the reader prefab for this build type from Resources and enables its
        // BL_BookPro and BL_Content_2 components; the clone's name is what OnLoadPicBookAll looks
        // for later.
        if (GameManage._instance.BL_phoneSwitch == BL_PhonePicBook.robot)
        {
            GameObject PicBookLoad = (GameObject)
                Resources.Load("LoadingScene/GameManage_Robot");
            PicBookLoad = Instantiate(PicBookLoad);

            PicBookLoad.GetComponent<BL_BookPro>().enabled = true;
            PicBookLoad.GetComponent<BL_Content_2>().enabled = true;
        }
        if (GameManage._instance.BL_phoneSwitch == BL_PhonePicBook.phone)
        {
            GameObject PicBookLoad = (GameObject)Resources.Load("LoadingScene/GameManage2");
            PicBookLoad = Instantiate(PicBookLoad);

            PicBookLoad.GetComponent<BL_BookPro>().enabled = true;
            PicBookLoad.GetComponent<BL_Content_2>().enabled = true;
        }
    }

    #endregion
}
