/*
 * Declares the mode enums and the GameManage component whose fields hold the mode chosen for each
 * in the inspector, plus static fields for the current book. Awake publishes the instance; the
 * statics belong to the class, so they outlast a new scene unless reset.
 */
using UnityEngine;

public enum BL_ViewSwitch
{
    open_pinghu
}

public enum BL_OnlineLocalSwitch
{
    onlinePicBook,
    localPicBook
}

public enum BL_AnimationSwitch
{
    picBook
}

public enum BL_TargetDown
{
    checkFileName,
    redis
}

public enum BL_PhonePicBook
{
    phone,
    robot
}

public enum BL_TrackerMode
{
    faceBook,
    quality,
    performance
}

public enum BL_LoadingPicChange
{
    loadingPage
}

//全局设置,在面板中选择模式
public class GameManage : MonoBehaviour
{
    public static GameManage _instance = null;

    public BL_ViewSwitch BL_viewSwitch = BL_ViewSwitch.open_pinghu;
    public BL_OnlineLocalSwitch BL_picBookOL = BL_OnlineLocalSwitch.onlinePicBook;
    public BL_AnimationSwitch BL_animationSwitch = BL_AnimationSwitch.picBook;
    public BL_TargetDown BL_targetDown = BL_TargetDown.checkFileName;
    public BL_PhonePicBook BL_phoneSwitch = BL_PhonePicBook.robot;
    public BL_TrackerMode BL_trackerMode = BL_TrackerMode.faceBook;
    public BL_LoadingPicChange BL_loadingPicChange = BL_LoadingPicChange.loadingPage;

    //当前绘本ID
    public static int picBookCountNum;

    //是否重新加载绘本
    public static bool repeatPicbook;

    //当前绘本在目录中的序号
    public static int PicBookTargetNum;

    void Awake()
    {
        _instance = this;
    }
}
