// The host's part: builds the scene that the Unity scene would hold, applies the inspector
// settings, runs the frames, has the tracker see covers, and prints the hierarchy.
using System;
using System.Linq;
using EasyAR;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives a run of the picture-book scene: Main builds the scene from a data folder, writes
/// name=value arguments into GameManage's enum fields, runs frames until nothing waits and prints
/// the hierarchy, then treats each other argument as a cover the camera sees, running frames and
/// printing again. Settings go in after BuildScene, because GameManage._instance is set by Awake
/// inside AddComponent, and before the first frame, when the Start methods run.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        // args[0] is the data folder and is required; an empty argument list throws here before
        // anything is built.
        BuildScene(args[0]);
        // Arguments holding '=' are settings, for example BL_trackerMode=quality; wherever they
        // sit among the cover names, all are applied before the first frame.
        foreach (string setting in args.Skip(1).Where(a => a.Contains('=')))
        {
            Set(setting.Split('=')[0], setting.Split('=')[1]);
        }
        Engine.RunUntilIdle();
        PrintScene("启动");
        foreach (string cover in args.Skip(1).Where(a => !a.Contains('=')))
        {
            // A name that matches no loaded target fires nothing, so the next printout matches the
            // last one.
            TargetAbstractBehaviour.See(cover);
            Engine.RunUntilIdle();
            PrintScene("识别封面 " + cover);
        }
    }

    /// <summary>A fresh start: the scene's objects, with Awake run, Start still to come.</summary>
    public static void BuildScene(string dataDir)
    {
        // Clears objects, pending Starts, coroutines and Resources, so a second call starts from
        // nothing; the GameManage statics are not part of the scene and are reset by hand below.
        Engine.NewScene();
        GameManage.picBookCountNum = 0;
        GameManage.repeatPicbook = false;
        GameManage.PicBookTargetNum = 0;
        Application.persistentDataPath = dataDir;

        new GameObject("EasyAR").AddComponent<EasyARBehaviour>().Key =
            Environment.GetEnvironmentVariable("EASYAR_KEY") ?? "===PLEASE ENTER YOUR KEY HERE===";
        for (int i = 1; i <= 3; i++)
        {
            new GameObject("ImageTracker-" + i).AddComponent<ImageTrackerBehaviour>();
        }
        GameObject gameManage = new GameObject("GameManage");
        gameManage.AddComponent<GameManage>();
        gameManage.AddComponent<BL_GlobalData>();
        gameManage.AddComponent<BlPicBookDownload>();

        GameObject canvas = new GameObject("Canvas");
        canvas.AddComponent<BL_OnlineUI>();
        foreach (string name in new[] { "LoadingPicBookPage", "LoadingPicBookInfo", "FaceBackground", "LoadingScan",
            "LocalText", "LoadingUI", "LoadingSlider", "LoadingNum" })
        {
            new GameObject(name).transform.SetParent(canvas.transform);
        }
        // Starts inactive; BL_OnlineUI can still reach it, since Transform.Find also returns
        // inactive children.
        canvas.transform.Find("LoadingPicBookPage").gameObject.SetActive(false);
        canvas.transform.Find("LoadingPicBookInfo").gameObject.AddComponent<Text>();
        canvas.transform.Find("LoadingSlider").gameObject.AddComponent<Slider>();
        canvas.transform.Find("LoadingNum").gameObject.AddComponent<Text>();

        GameObject book = new GameObject("BookPro");
        book.AddComponent<AutoFlip>().ControledBook = book.AddComponent<BookPro>();
        GameObject audio = new GameObject("AudioManager");
        audio.AddComponent<BL_Audio_Manger>();
        audio.AddComponent<BL_Audio_All_Controller>();

        // Each prefab is named after the last part of its path, e.g. GameManage_Robot;
        // Resources.Add takes it out of the scene, so it is not printed and its disabled
        // behaviours never get Start.
        foreach (string prefab in new[] { "LoadingScene/GameManage_Robot", "LoadingScene/GameManage2" })
        {
            GameObject picBook = new GameObject(prefab.Split('/')[1]);
            picBook.AddComponent<BL_BookPro>().enabled = false;
            picBook.AddComponent<BL_Content_2>().enabled = false;
            Resources.Add(prefab, picBook);
        }
        new GameObject("BookTrack").AddComponent<BL_Content_BookTrack>();
    }

    /// <summary>Sets a GameManage field as the inspector would, an enum by its member name.</summary>
    public static void Set(string field, string value)
    {
        // GetField finds public fields only; an unknown name gives null and the next line throws,
        // as does a value naming no member of the field's enum.
        System.Reflection.FieldInfo info = typeof(GameManage).GetField(field);
        info.SetValue(GameManage._instance, Enum.Parse(info.FieldType, value));
    }

    public static void PrintScene(string step)
    {
        Console.WriteLine("---- " + step);
        foreach (GameObject obj in Engine.scene)
        {
            int depth = 0;
            for (Transform t = obj.transform.parent; t; t = t.parent)
            {
                depth++;
            }
            string[] parts = obj.GetComponents<Component>().Skip(1).Select(Describe).ToArray();
            // "(inactive)" reflects the object's own flag only, not its parents'.
            Console.WriteLine(new string(' ', 2 * depth) + obj.name + (obj.activeSelf ? "" : " (inactive)")
                + (parts.Length > 0 ? ": " + string.Join(", ", parts) : ""));
        }
    }

    private static string Describe(Component c)
    {
        // Order matters: ImageTargetBaseBehaviour and AudioSource are Behaviours too, so the
        // general Behaviour case must come after them.
        switch (c)
        {
            case Text text:
                return "Text \"" + text.text + "\"";
            case Slider slider:
                return "Slider " + slider.value;
            case AudioSource audio:
                return "AudioSource " + (audio.clip ? audio.clip.name : "no clip") + (audio.isPlaying ? " playing" : "");
            case BookPro book:
                return "BookPro CurrentPaper " + book.CurrentPaper;
            case ImageTargetBaseBehaviour target:
                return c.GetType().Name + " target " + (target.Target != null ? target.Target.Name : "not loaded")
                    + " image " + target.Path + " tracker " + target.Tracker;
            case Behaviour behaviour:
                return c.GetType().Name + (behaviour.enabled ? "" : " (disabled)");
        }
        return c.GetType().Name;
    }
}
