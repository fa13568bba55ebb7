using System.IO;
using UnityEngine;

public class LoadHotGameSceneData : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        Load();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Load()
    {
        // The buffer holds the whole file, which is closed however the read ends. The text must
        // split on commas into at least eight fields, read as four key/name pairs: two 3D, then
        // two 2D.
        using FileStream fs = new FileStream(@"E:\test\test.txt", FileMode.Open);
        byte[] bytes = new byte[fs.Length];
        int length = (int)fs.Length;
        fs.Read(bytes, 0, length);
        string[] gameData = System.Text.Encoding.UTF8.GetString(bytes, 0, length).Split(',');
        Debug.Log(gameData[0]);
        Debug.Log(gameData[1]);
        // Add throws if a key is already in the map, for example when Load runs twice without
        // clearing.
        HotWaterSceneData.Instance().GameSceneName3D.Add(gameData[0], gameData[1]);
        HotWaterSceneData.Instance().GameSceneName3D.Add(gameData[2], gameData[3]);
        HotWaterSceneData.Instance().GameSceneName2D.Add(gameData[4], gameData[5]);
        HotWaterSceneData.Instance().GameSceneName2D.Add(gameData[6], gameData[7]);
        fs.Close();
    }
}
