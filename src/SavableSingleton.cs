using System;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// Singleton whose public fields are kept across starts: Save writes the instance as JSON to a
/// file under Application.persistentDataPath named after the type (GameData.SaveData goes to
/// "SaveData.json"), and the first Instance access reads it back. A missing or unreadable file
/// gives a new instance with the constructor's defaults.
/// </summary>
public class SavableSingleton<T> where T : SavableSingleton<T>, new()
{
    private static T s_Instance;

    /// <summary>
    /// インスタンスを取得(初回は保存ファイルから読み込む)
    /// </summary>
    public static T Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = _Load();
            }
            return s_Instance;
        }
    }

    /// <summary>
    /// セーブ
    /// </summary>
    public static void Save()
    {
        try
        {
            string json = JsonMapper.ToJson(Instance);
            StreamWriter sw = new StreamWriter(_GetSavePath(), false, Encoding.GetEncoding("UTF-8"));
            sw.Write(json);
            sw.Close();
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
    }

    /// <summary>
    /// Deletes the saved file. The instance in memory is kept as it is (one is created if none was
    /// loaded yet), so callers reset its fields themselves, as GameData.Reset does with Init.
    /// </summary>
    public static void Reset()
    {
        string path = _GetSavePath();
        if (File.Exists(path))
        {
            File.Delete(path);
        }
        if (s_Instance == null)
        {
            s_Instance = new T();
        }
    }

    private static T _Load()
    {
        string path = _GetSavePath();
        if (File.Exists(path))
        {
            try
            {
                StreamReader sr = new StreamReader(path, Encoding.GetEncoding("UTF-8"));
                string json = sr.ReadToEnd();
                sr.Close();
                T data = JsonMapper.ToObject<T>(json);
                if (data != null)
                {
                    return data;
                }
            }
            catch (Exception e)
            {
                Debug.Log(e.Message);
            }
        }
        return new T();
    }

    /// <summary>
    /// 保存パス
    /// </summary>
    private static string _GetSavePath()
    {
        return Application.persistentDataPath + "/" + typeof(T).Name + ".json";
    }
}
