/*
 * Saves and loads the PlayerData object as JSON in a single file under the application's
 * persistent data path, and can open that folder or delete the file.
 */
using UnityEngine;
using System.IO;

public class PlayerDataManager : MonoBehaviour
{
    public string file = "BFNSRSaveFile.txt";
    public PlayerData playerData;

    public void SavePlayerData()
    {
        string jsonString = JsonUtility.ToJson(playerData);
        WriteDataToFile(file, jsonString);
    }

    public void LoadPlayerData()
    {
        // Starting from a fresh PlayerData means fields absent from the saved JSON keep their
        // initializer defaults.
        playerData = new PlayerData();
        string json = ReadDataFromFile(file);
        JsonUtility.FromJsonOverwrite(json, playerData);
    }

    private void WriteDataToFile(string filename, string json)
    {
        string path = GetDataFilePath(filename);
        // FileMode.Create replaces any existing save, and disposing the writer also closes this
        // stream.
        FileStream fileStream = new FileStream(path, FileMode.Create);

        using(StreamWriter writer = new StreamWriter(fileStream))
        {
            writer.Write(json);
        }
    }

    private string ReadDataFromFile(string filename)
    {
        string path = GetDataFilePath(filename);

        if (File.Exists(path))
        {
            using (StreamReader reader = new StreamReader(path))
            {
                return reader.ReadToEnd();
            }
        }else{
            return "";
        }
    }

    private string GetDataFilePath(string filename)
    {
        // DeleteSaveFile builds the same path by hand, so the two must change together.
        return Application.persistentDataPath + "/" + filename;
    }

    public void OpenSaveFileFolder()
    {
        Application.OpenURL(Application.persistentDataPath);
    }

    public void DeleteSaveFile()
    {
        if (File.Exists(Application.persistentDataPath + "/" + file))
        {
            File.Delete(Application.persistentDataPath + "/" + file);
        }
    }
}
