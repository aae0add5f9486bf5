using System;
using System.IO;
using System.Linq;
using EasyAR;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in's scene is static: one test at a time, each from a fresh scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class BookTrackTests : IDisposable
{
    /// <summary>
    /// xUnit creates a new instance for each test, so every test gets its own folder and no files
    /// are shared between tests.
    /// </summary>
    private readonly string dir = Directory.CreateTempSubdirectory("booktrack").FullName;
    private readonly StringWriter log = new StringWriter();
    /// <summary>
    /// The original writer is kept so that Dispose can put it back; otherwise later tests would
    /// write into this test's log.
    /// </summary>
    private readonly TextWriter console = Console.Out;

    public BookTrackTests()
    {
        Console.SetOut(log);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Directory.Delete(dir, true);
    }

    // A catalogue of books with these page counts; covers, pages and audio as file URLs under web/.
    private void Catalogue(params int[] pages)
    {
        Directory.CreateDirectory(dir + "/web");
        // For example, pages (2, 3) gives books 1 and 2. Book 1 gets c1.jpg, 1.mp3 and pages
        // 1-0.jpg and 1-1.jpg with start values "0" and "7". totalCount is the number of books.
        string results = string.Join(",", pages.Select((count, i) =>
        {
            int id = i + 1;
            Jpeg(dir + "/web/c" + id + ".jpg");
            File.WriteAllBytes(dir + "/web/" + id + ".mp3", new byte[] { 1, 2, 3 });
            string detail = string.Join(",", Enumerable.Range(0, count).Select(p =>
            {
                Jpeg(dir + "/web/" + id + "-" + p + ".jpg");
                // The start values step by 7, so the second page's 7 is the value the rescan test
                // expects in stopAudio.
                return "{\"img\":\"file://" + dir + "/web/" + id + "-" + p + ".jpg\",\"start\":\"" + p * 7 + "\"}";
            }));
            return "{\"id\":" + id + ",\"coverImgUrl\":\"file://" + dir + "/web/c" + id + ".jpg\",\"url\":\"file://"
                + dir + "/web/" + id + ".mp3\",\"detail\":[" + detail + "]}";
        }));
        File.WriteAllText(dir + "/picbook.json",
            "{\"data\":{\"totalCount\":" + pages.Length + ",\"results\":[" + results + "]}}");
    }

    // A 16x8 JPEG, dark on its left half.
    private static void Jpeg(string path)
    {
        Texture2D texture = new Texture2D(16, 8);
        for (int x = 0; x < 16; x++)
        {
            for (int y = 0; y < 8; y++)
            {
                // Columns 0 to 7 are black and columns 8 to 15 are white, so column 2 is dark and
                // column 13 is light unless the image is mirrored.
                float v = x < 8 ? 0f : 1f;
                texture.SetPixel(x, y, new Color(v, v, v, 1f));
            }
        }
        File.WriteAllBytes(path, texture.EncodeToJPG());
    }

    private static bool DarkAt(string path, int x)
    {
        Texture2D texture = new Texture2D(1, 1);
        // LoadImage resizes the 1x1 texture to the decoded image. The middle row and the 0.5
        // threshold allow for JPEG noise.
        texture.LoadImage(File.ReadAllBytes(path));
        return texture.GetPixel(x, 4).r < 0.5f;
    }

    private void Start(params string[] settings)
    {
        Program.BuildScene(dir);
        foreach (string setting in settings)
        {
            // Each setting is "key=value". Anything after a second '=' is dropped.
            Program.Set(setting.Split('=')[0], setting.Split('=')[1]);
        }
        // Runs the work queued by the build and settings before any assertion looks at the result.
        Engine.RunUntilIdle();
    }

    private static void See(string cover)
    {
        TargetAbstractBehaviour.See(cover);
        Engine.RunUntilIdle();
    }

    private static BL_OnTrack_Book[] Targets => UnityEngine.Object.FindObjectsOfType<BL_OnTrack_Book>();

    private static GameObject Ui(string name) => GameObject.Find("Canvas").transform.Find(name).gameObject;

    private static AudioSource Audio(int id) => GameObject.Find("namecard" + id).GetComponent<AudioSource>();

    /// <summary>
    /// Reads back the count that the scene stores in config.blar under "totalNum".
    /// </summary>
    private int SavedCount() => DownTool._Instance.Load<int>(dir + "/config.blar", "totalNum");

    private void AssertRegisteredOnce(int books, string tracker)
    {
        // Targets must be named "0" to books-1 in order with nothing extra, so a duplicate
        // registration fails here.
        Assert.Equal(Enumerable.Range(0, books).Select(i => i.ToString()), Targets.Select(t => t.Target.Name));
        Assert.All(Targets, t => Assert.Equal(tracker, t.Tracker.name));
    }

    [Fact]
    public void KeyCheckLogsAnErrorOnlyWhileTheSampleKeyIsSet()
    {
        Catalogue(1);
        Program.BuildScene(dir);
        Assert.Contains("Error: 请输入EasyARKey", log.ToString());

        log.GetStringBuilder().Clear();
        // A non-sample key must suppress the error message. The finally block clears the variable
        // so that later tests see the sample key again.
        Environment.SetEnvironmentVariable("EASYAR_KEY", "a-real-key");
        try
        {
            Program.BuildScene(dir);
        }
        finally
        {
            Environment.SetEnvironmentVariable("EASYAR_KEY", null);
        }
        Assert.DoesNotContain("请输入EasyARKey", log.ToString());
    }

    [Fact]
    public void OnlineStartDownloadsTheCoversAndRegistersThemOnceOnTheModesTracker()
    {
        Catalogue(2, 2);
        Start("BL_trackerMode=quality");

        Assert.True(File.Exists(dir + "/ImageOnline/1.jpg") && File.Exists(dir + "/ImageOnline/2.jpg"));
        // Quality mode uses ImageTracker-2. The other tests expect ImageTracker-1.
        AssertRegisteredOnce(2, "ImageTracker-2");
        Assert.Equal(2, SavedCount());
        Assert.False(Ui("LoadingUI").activeSelf || Ui("FaceBackground").activeSelf);
        Assert.Equal(0.5f, Ui("LoadingSlider").GetComponent<Slider>().value);
        Assert.Equal("绘本加载进度:1", Ui("LoadingNum").GetComponent<Text>().text);
    }

    [Fact]
    public void RestartRegistersTheStoredCoversWithoutDownloading()
    {
        Catalogue(2, 2);
        Start();
        // With the web folder gone, the second start can only succeed from the covers already
        // stored on disk.
        Directory.Delete(dir + "/web", true);

        Start();
        Assert.Contains("已加载完毕封面无需再检测", log.ToString());
        AssertRegisteredOnce(2, "ImageTracker-1");

        // Within the session, checkTrue alone registers them again, at once.
        File.Delete(dir + "/config.blar");
        BL_Content_BookTrack._instance.OnLoadJsonData();
        // The two targets from the restart plus two new ones give 4.
        Assert.Equal(4, Targets.Count(t => t.Target != null));
    }

    [Theory]
    [InlineData("robot", 1)]
    [InlineData("robot", 3)]
    [InlineData("phone", 1)]
    [InlineData("phone", 3)]
    public void CacheModeRegistersTheTargetsOnceAfterTheLastCover(string device, int books)
    {
        // Each book has a single page.
        Catalogue(Enumerable.Repeat(1, books).ToArray());
        Start("BL_targetDown=redis", "BL_phoneSwitch=" + device);

        Assert.All(Enumerable.Range(1, books), id => Assert.True(File.Exists(dir + "/ImageOnline/" + id + ".jpg")));
        AssertRegisteredOnce(books, "ImageTracker-1");
        Assert.Equal(books, SavedCount());
    }

    [Fact]
    public void PhoneModeMirrorsEachCoverBeforeRegisteringIt()
    {
        Catalogue(1, 1);
        Start("BL_phoneSwitch=phone");

        foreach (int id in new[] { 1, 2 })
        {
            // Mirroring moves the dark half to the right, so column 13 becomes dark and column 2
            // light.
            Assert.True(DarkAt(dir + "/ImageOnline/" + id + ".jpg", 13));
            Assert.False(DarkAt(dir + "/ImageOnline/" + id + ".jpg", 2));
        }
        AssertRegisteredOnce(2, "ImageTracker-1");
    }

    private void OfflineStart(string device = "robot")
    {
        Catalogue(2, 2);
        // Local mode reads covers already in ImageOnline, so they are copied there before the
        // start.
        Directory.CreateDirectory(dir + "/ImageOnline");
        File.Copy(dir + "/web/c1.jpg", dir + "/ImageOnline/1.jpg");
        File.Copy(dir + "/web/c2.jpg", dir + "/ImageOnline/2.jpg");
        Start("BL_picBookOL=localPicBook", "BL_phoneSwitch=" + device);
    }

    [Theory]
    [InlineData("robot")]
    [InlineData("phone")]
    public void OfflineStartRegistersTheCoversOnDisk(string device)
    {
        OfflineStart(device);

        AssertRegisteredOnce(2, "ImageTracker-1");
        Assert.False(Ui("LocalText").activeSelf || Ui("FaceBackground").activeSelf);
    }

    [Fact]
    public void OfflineScanSaysWhenTheBooksContentIsMissing()
    {
        OfflineStart();
        Directory.Delete(dir + "/web", true);

        // Not running until idle here lets the test see the message and the loading page before
        // the queued work hides the page.
        TargetAbstractBehaviour.See("0");
        Assert.Equal("未检测到本地绘本", Ui("LoadingPicBookInfo").GetComponent<Text>().text);
        Assert.True(Ui("LoadingPicBookPage").activeSelf);
        Engine.RunUntilIdle();
        Assert.False(Ui("LoadingPicBookPage").activeSelf);
        Assert.Null(GameObject.Find("GameManage_Robot(Clone)"));

        // With the content folder there, the book loads from it.
        Directory.CreateDirectory(dir + "/ImageOnlineContent/2");
        foreach (string file in new[] { "0.jpg", "1.jpg", "2.mp3" })
        {
            // Only the names matter, so one-byte files are enough.
            File.WriteAllBytes(dir + "/ImageOnlineContent/2/" + file, new byte[] { 1 });
        }
        // Target names start at 0 and book ids at 1, so target "1" is book 2.
        TargetAbstractBehaviour.See("1");
        Assert.Equal("加载中请等待", Ui("LoadingPicBookInfo").GetComponent<Text>().text);
        Engine.RunUntilIdle();
        Assert.NotNull(GameObject.Find("GameManage_Robot(Clone)"));
        Assert.True(Audio(2).isPlaying);
    }

    private static void AssertBookOpen(string book)
    {
        GameObject opened = GameObject.Find(book);
        Assert.True(opened.GetComponent<BL_BookPro>().enabled && opened.GetComponent<BL_Content_2>().enabled);
    }

    [Fact]
    public void ScanLoadsThePagesAndAudioAndOpensTheBookAndAnotherScanReplacesIt()
    {
        Catalogue(2, 3);
        Start();

        See("0");
        // Book 1 has two pages, saved as 0.jpg and 1.jpg, and its audio is saved after them as
        // 2.mp3. Book 2's three pages plus audio make the 4 files checked below.
        Assert.Equal(new[] { "0.jpg", "1.jpg", "2.mp3" },
            Directory.GetFiles(dir + "/ImageOnlineContent/1").Select(Path.GetFileName).OrderBy(f => f));
        Assert.True(Audio(1).isPlaying);
        Assert.EndsWith("/ImageOnlineContent/1/2.mp3", Audio(1).clip.name);
        AssertBookOpen("GameManage_Robot(Clone)");

        See("1");
        Assert.False(Audio(1).isPlaying);
        Assert.True(Audio(2).isPlaying);
        Assert.Equal(4, Directory.GetFiles(dir + "/ImageOnlineContent/2").Length);
        // Exactly one book object means the second scan replaced the first instead of adding
        // another.
        Assert.Single(Engine.scene, g => g.name == "GameManage_Robot(Clone)");
    }

    [Fact]
    public void ScanOpensABookOfOnePageInPhoneMode()
    {
        Catalogue(1);
        Start("BL_phoneSwitch=phone");

        See("0");
        Assert.True(Audio(1).isPlaying);
        AssertBookOpen("GameManage2(Clone)");
    }

    [Fact]
    public void RescanReopensTheSameBookWithoutReloading()
    {
        Catalogue(2, 2);
        Start();
        See("0");
        GameObject book = GameObject.Find("GameManage_Robot(Clone)");
        // Playback, its position and the page are disturbed so the rescan has to reset each of
        // them.
        Audio(1).Stop();
        Audio(1).time = 9f;
        BookPro._instance.CurrentPaper = 5;

        See("0");
        // Same object: the book is reused rather than loaded again.
        Assert.Same(book, GameObject.Find("GameManage_Robot(Clone)"));
        Assert.Single(Engine.scene, g => g.name == "GameManage_Robot(Clone)");
        Assert.False(Ui("LoadingPicBookPage").activeSelf);
        Assert.True(Audio(1).isPlaying);
        Assert.Equal(0f, Audio(1).time);
        Assert.Equal(0, BookPro._instance.CurrentPaper);
        Assert.Equal(7, BL_Audio_All_Controller._instance.stopAudio);
    }
}
