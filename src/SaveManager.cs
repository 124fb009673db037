/*
 * Local implementation of ISaveClass: saves go to files, loads come from files or from Resources.
 * A path that is rooted or lies under Application.persistentDataPath is a file; any other path
 * (such as "AirportFiles/" + name) is a Resources path read as a TextAsset, as is any path loaded
 * with fromResources set. Every callback is called at once, before Save or Load returns. A missing
 * file or asset loads as EmptyData and a broken one as Error, both with a null object, so callers
 * make their own defaults.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Events;

public class SaveManager : ISaveClass
{
    private static SaveManager instance;
    public static SaveManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new SaveManager();
            }

            return instance;
        }
    }

    public void Save<T>(T dataToSave, string path, UnityAction<SaveResult, string> CompleteMethod, bool encrypted) where T : class, new()
    {
        SaveResult result = SaveResult.Success;
        string message = string.Empty;
        try
        {
            byte[] bytes = BinarySerializationUtility.Serialize(dataToSave);
            if (encrypted)
            {
                bytes = BinarySerializationUtility.Encrypt(bytes);
            }

            string folder = Path.GetDirectoryName(Path.GetFullPath(path));
            if (!string.IsNullOrEmpty(folder))
            {
                Directory.CreateDirectory(folder);
            }
            File.WriteAllBytes(path, bytes);
        }
        catch (Exception e)
        {
            result = SaveResult.Error;
            message = "Save " + path + " failed: " + e.Message;
        }

        if (CompleteMethod != null)
        {
            CompleteMethod(result, message);
        }
    }

    public void Load<T>(string path, UnityAction<T, SaveResult, string> LoadCompleteMethod, bool encrypted, bool fromResources = false) where T : class, new()
    {
        T data = null;
        SaveResult result = SaveResult.Success;
        string message = string.Empty;
        try
        {
            byte[] bytes = (fromResources || IsResourcesPath(path)) ? ReadResource(path) : ReadFile(path);
            if (bytes == null || bytes.Length == 0)
            {
                result = SaveResult.EmptyData;
                message = "No data at " + path;
            }
            else
            {
                if (encrypted)
                {
                    bytes = BinarySerializationUtility.Decrypt(bytes);
                }

                data = BinarySerializationUtility.Deserialize<T>(bytes);
                if (data == null)
                {
                    result = SaveResult.EmptyData;
                    message = "No data at " + path;
                }
            }
        }
        catch (Exception e)
        {
            data = null;
            result = SaveResult.Error;
            message = "Load " + path + " failed: " + e.Message;
        }

        if (LoadCompleteMethod != null)
        {
            LoadCompleteMethod(data, result, message);
        }
    }

    public void ClearAllData(string path)
    {
        if (Directory.Exists(path))
        {
            foreach (string file in Directory.GetFiles(path, "*", SearchOption.AllDirectories))
            {
                File.Delete(file);
            }
        }
        else
        {
            ClearSingleSave(path);
        }
    }

    public void ClearSingleSave(string path)
    {
        if (File.Exists(path))
        {
            File.Delete(path);
        }
    }

    private static bool IsResourcesPath(string path)
    {
        if (Path.IsPathRooted(path))
        {
            return false;
        }

        string dataPath = Application.persistentDataPath;
        return string.IsNullOrEmpty(dataPath) || !path.StartsWith(dataPath);
    }

    private static byte[] ReadFile(string path)
    {
        if (!File.Exists(path))
        {
            return null;
        }
        return File.ReadAllBytes(path);
    }

    private static byte[] ReadResource(string path)
    {
        TextAsset asset = Resources.Load<TextAsset>(path);
        if (asset == null)
        {
            return null;
        }
        return asset.bytes;
    }
}
