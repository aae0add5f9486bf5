/*
 * Reacts to a book cover registered by BL_Content_BookTrack, whose target names are row indices
 * into the JSON results. On each sighting it decides whether the cover belongs to the book already
 * loaded. If so it restarts the audio at the book's start page; otherwise it stops audio and asks
 * BL_Content_BookTrack.OnLoadPicBookAll to load that book. GameManage.repeatPicbook and
 * picBookCountNum carry this state between the two classes.
 */
using EasyAR;
using LitJson;
using UnityEngine;
using UnityEngine.Networking;

//绘本被动追踪
public class BL_OnTrack_Book : ImageTargetBehaviour
{
    /// <summary>
    /// Private and not assigned in this class, so it stays 0 and the flip below sets CurrentPaper
    /// to 1.
    /// </summary>
    private int targetNameValue;

    private bool isPageFlipping = false;

    private int fileNum;

    public static JsonData picbookCount;

    protected override void Awake()
    {
        base.Awake();
        // Handlers are attached after base setup; only OnTargetFound does any work.
        TargetFound += OnTargetFound;
        TargetLost += OnTargetLost;
        TargetLoad += OnTargetLoad;
        TargetUnload += OnTargetUnload;
    }

    private void OnTargetFound(TargetAbstractBehaviour behaviour)
    {
        if (Target == null)
        {
            return;
        }

        //封面搜索到显示按钮
        if (GameManage._instance.BL_viewSwitch == BL_ViewSwitch.open_pinghu)
        {
            BL_OnlineUI._instance.LoadingPageBool("LoadingPicBookPage", true);
            BL_OnlineUI._instance.LoadingTitleTraget("LoadingPicBookInfo", "已检测到请不要移动绘本");
            BL_OnlineUI._instance.LoadingHideBool("FaceBackground", "Canvas", true);
            BL_OnlineUI._instance.LoadingHideBool("LoadingScan", "Canvas", false);
        }

        //分别转换为绘本id,获取总数
        int targetIndex = int.Parse(Target.Name);


        //绘本加载重置
        if (GameManage._instance.BL_picBookOL == BL_OnlineLocalSwitch.onlinePicBook)
        {
            //网络书籍切换加载重置

            int BookPro_id = int.Parse(BL_Json_Manager.PicBook_Results("results", targetIndex, "id"));

            // An id different from the book loaded last marks a switch, so audio stops and the
            // book is reloaded below.
            if (BookPro_id != GameManage.picBookCountNum)
            {
                GameManage.repeatPicbook = true;
                //选中书籍停止播放音频,切换后自动删除
                BL_Audio_All_Controller._instance.SetAudioStop();
            }
        }

        //本地加载
        if (GameManage._instance.BL_picBookOL == BL_OnlineLocalSwitch.localPicBook)
        {
            Debug.Log("本地加载绘本模式");

            int BookPro_id = int.Parse(BL_Json_Manager.PicBook_Results("results", targetIndex, "id"));

            //判断是否存在相应的书籍->检测绘本中文件数量,查到的书籍就管
            //获取本地绘本所有文件

            string value = "/ImageOnlineContent/" + BookPro_id + "/";

            // A true result is treated as no local content for this book: in the open_pinghu view
            // a message shows for 3 seconds, and nothing loads.
            if (BL_File_Manager.BL_FileCreateBool(value))
            {
                if (GameManage._instance.BL_viewSwitch == BL_ViewSwitch.open_pinghu)
                {
                    BL_OnlineUI._instance.LoadingTitleTraget("LoadingPicBookInfo", "未检测到本地绘本");

                    BL_OnlineUI._instance.LoadingPageTime(3); //页面倒计时消失
                }
                return;
            }
            else
            {
                fileNum = BL_File_Manager.BL_GetDirectoryFile(Application.persistentDataPath + value);

                if (GameManage._instance.BL_viewSwitch == BL_ViewSwitch.open_pinghu)
                {
                    BL_OnlineUI._instance.LoadingTitleTraget("LoadingPicBookInfo", "加载中请等待");
                }
            }
            // In local mode every found book goes through a full reload.
            GameManage.repeatPicbook = true;
            //选中书籍停止播放音频,切换后自动删除
            BL_Audio_All_Controller._instance.SetAudioStop();
        }

        // Same book seen again: hide the loading page, flip the reader if enabled, restart audio
        // at 0 and set the stop point from the start field of detail entry 1 of the current book.
        if (GameManage.repeatPicbook == false)
        {
            BL_OnlineUI._instance.LoadingUIbool("LoadingPicBookPage", false);

            //翻页加载
            if (
                GameManage._instance.BL_viewSwitch == BL_ViewSwitch.open_pinghu
                && GameManage._instance.BL_animationSwitch == BL_AnimationSwitch.picBook
            )
            {
                BL_OnlineUI._instance.LoadingUIbool("LoadingPicBookPage", false);
                Debug.Log("场景重复");

                //的翻页
                BookPro._instance.CurrentPaper = targetNameValue;
                BookPro._instance.CurrentPaper++;
                //封面将定位到内容读取页

                AutoFlip._instance.FlipLeftPage();

                if (isPageFlipping)
                {
                    PageFlipper.FlipPage(
                        AutoFlip._instance.ControledBook,
                        0.5f,
                        FlipMode.LeftToRight,
                        delegate ()
                        {
                            isPageFlipping = false;
                        }
                    );
                }
            }
            //场景重复移除结束

            BL_Audio_Manger._instance.PlayAudio();
            BL_Audio_All_Controller._instance.SetAudioTimeValueChange(0f);

            //--------------------------判断是否翻页----------------------//

            //节点页数绑定
            string startPage = BL_Json_Manager.PicBook_Detail(
                "detail",
                GameManage.PicBookTargetNum,
                "start",
                1
            );
            // A non-numeric start value throws here.
            BL_Audio_All_Controller._instance.stopAudio = int.Parse(startPage);
            return;
        }

        //绘本加载
        if (GameManage._instance.BL_picBookOL == BL_OnlineLocalSwitch.onlinePicBook)
        {
            // OnLoadPicBookAll sets repeatPicbook back to false, so the next sighting of this book
            // takes the same-book path above.
            BL_Content_BookTrack._instance.OnLoadPicBookAll(targetIndex);
        }
        //绘本本地加载
        if (GameManage._instance.BL_picBookOL == BL_OnlineLocalSwitch.localPicBook)
        {
            BL_Content_BookTrack._instance.OnLoadPicBookAll(targetIndex);
        }
    }

    private void OnTargetLost(TargetAbstractBehaviour behaviour)
    {
    }

    private void OnTargetLoad(ImageTargetBaseBehaviour behaviour, ImageTrackerBaseBehaviour tracker, bool status) { }

    private void OnTargetUnload(
        ImageTargetBaseBehaviour behaviour,
        ImageTrackerBaseBehaviour tracker,
        bool status
    ) { }
}
