/*
 * Folder helpers: BL_FileCreate and BL_FileCreateBool append their value to
 * Application.persistentDataPath with no separator, so "/covers" gives persistentDataPath/covers,
 * while BL_CreatePath and BL_GetDirectoryFile take full paths.
 */
using System.IO;
using UnityEngine;

//本地文件夹管理
public static class BL_File_Manager
{
    public static string BL_CreatePath(string path)
    {
        Directory.CreateDirectory(path);
        return path;
    }

    //文件夹不存在时创建并返回true
    public static bool BL_FileCreate(string value)
    {
        if (BL_FileCreateBool(value))
        {
            Directory.CreateDirectory(Application.persistentDataPath + value);
            return true;
        }
        return false;
    }

    //文件夹不存在时返回true
    public static bool BL_FileCreateBool(string value)
    {
        return !Directory.Exists(Application.persistentDataPath + value);
    }

    public static int BL_GetDirectoryFile(string path)
    {
        return Directory.GetFiles(path).Length;
    }
}
