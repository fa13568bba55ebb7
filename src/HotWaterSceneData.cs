/*
 * Keeps two tables that map a game process string to a display name: games with id 2000 or above
 * go into the 3D table and the rest into the 2D one. Instance() returns the component cached by
 * Awake, or else finds it on the KinectController object and adds it there if it is absent.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public class HotWaterSceneData : MonoBehaviour
{
    public Dictionary<string, string> GameSceneName2D = new Dictionary<string, string>();
    public Dictionary<string, string> GameSceneName3D = new Dictionary<string, string>();
    private static HotWaterSceneData _instance;
    public System.IO.MemoryStream fs;
    public static HotWaterSceneData Instance()
    {
        if (_instance == null)
        {
            // GameObject.Find returns null when no object has this name, and the next line then
            // throws.
            GameObject HotWaterData = GameObject.Find("KinectController");
            _instance = HotWaterData.GetComponent<HotWaterSceneData>();
            if (_instance == null)
            {
                _instance = HotWaterData.AddComponent<HotWaterSceneData>();

            }
        }
        return _instance;
    }
    void Awake()
    {
        _instance = this;
    }
    /*
       * 功能：获取游戏名称以及游戏进程
       * */
    public void GetGameNameAndProcess(List<GameListDate> LGLD)
    {
        Debug.Log(LGLD.Count + "+*/+*++*+*+*+*+*+*+");
        // Both tables are cleared first, so each call replaces the previous list instead of
        // merging with it.
        GameSceneName3D.Clear();
        GameSceneName2D.Clear();
        if (LGLD.Count > 0)
        {
            for (int i = 0; i < LGLD.Count; i++)
            {
                if (LGLD[i].gameId >= 2000)
                {
                    Debug.Log(LGLD[i].gameProcess);
                    Debug.Log(LGLD[i].gamename.Split(new char[] { '(' })[0]);
                    // The name is cut at its first '(', so "Pool(3D)" is stored as "Pool";
                    // Dictionary.Add throws ArgumentException if two entries share a process.
                    GameSceneName3D.Add(LGLD[i].gameProcess, LGLD[i].gamename.Split(new char[] { '(' })[0]);


                }
                else
                {
                    Debug.Log(LGLD[i].gameProcess);
                    Debug.Log(LGLD[i].gamename.Split(new char[] { '(' })[0]);
                    GameSceneName2D.Add(LGLD[i].gameProcess, LGLD[i].gamename.Split(new char[] { '(' })[0]);

                }
            }
        }


    }
}
