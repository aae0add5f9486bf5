/*
 * Keeps values in a JSON file as a string-keyed map and writes byte files into a folder it
 * creates. Save reads the map, adds or replaces the key and rewrites the whole file; Load throws
 * if the file or key is missing.
 */
using System.Collections.Generic;
using System.IO;
using LitJson;

//本地键值存储与文件写入
public class DownTool
{
    public static DownTool _Instance = new DownTool();

    public void Save<T>(string file, T value, string key)
    {
        Dictionary<string, T> map = File.Exists(file)
            ? JsonMapper.ToObject<Dictionary<string, T>>(File.ReadAllText(file))
            : new Dictionary<string, T>();
        map[key] = value;
        File.WriteAllText(file, JsonMapper.ToJson(map));
    }

    public T Load<T>(string file, string key)
    {
        return JsonMapper.ToObject<Dictionary<string, T>>(File.ReadAllText(file))[key];
    }

    public void CreatFile(string path, string name, byte[] data)
    {
        Directory.CreateDirectory(path);
        File.WriteAllBytes(path + name, data);
    }
}
