/*
 * Reads fields from picbook.json in the persistent data folder; each call reads and parses the
 * whole file again, nothing is cached. PicBook_Detail, for example, returns
 * data.results[i][detail][page][field] as text.
 */
using System.IO;
using LitJson;
using UnityEngine;

//绘本目录 picbook.json 读取
public static class BL_Json_Manager
{
    private static JsonData PicBook()
    {
        return JsonMapper.ToObject(File.ReadAllText(Application.persistentDataPath + "/picbook.json"));
    }

    public static int PicBook_Data(string data, string field)
    {
        return (int)PicBook()[data][field];
    }

    public static string PicBook_Results(string results, int i, string field)
    {
        return PicBook()["data"][results][i][field].ToString();
    }

    public static JsonData PicBook_Detail_Count(int i, string detail)
    {
        return PicBook()["data"]["results"][i][detail];
    }

    public static string PicBook_Detail(string detail, int i, string field, int page)
    {
        return PicBook()["data"]["results"][i][detail][page][field].ToString();
    }
}
