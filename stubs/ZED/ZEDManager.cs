// Stand-in for the ZED plug-in's ZEDManager (the camera): replays body frames the host gives it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// Holds a list of body frames (a recording, or frames pushed one by one) and moves one frame on
/// each Update, holding the last frame at the end. A null frame means no body in view.
/// OnZEDReady is raised once, in the first LateUpdate, after every script's Start of that frame.
/// </summary>
public class ZEDManager : MonoBehaviour
{
    public event Action OnZEDReady;

    public bool HasBody { get; private set; }
    public sl.ObjectDataSDK CurrentBody { get; private set; }

    private List<Vector3[]> frames = new List<Vector3[]>();
    private int frameIndex = -1;
    private bool readySent;

    /// <summary>
    /// Replaces the frames with a recording: a frame a line, joints as "x,y,z;x,y,z;..." in ZED
    /// joint order; an empty line or "-" is a frame without a body. Replay starts on the next Update.
    /// </summary>
    public void LoadRecording(string path)
    {
        List<Vector3[]> loaded = new List<Vector3[]>();
        foreach (string rawLine in File.ReadAllLines(path))
        {
            string line = rawLine.Trim();
            if (line.Length == 0 || line == "-")
            {
                loaded.Add(null);
                continue;
            }
            List<Vector3> joints = new List<Vector3>();
            foreach (string joint in line.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] xyz = joint.Split(',');
                joints.Add(new Vector3(float.Parse(xyz[0], CultureInfo.InvariantCulture),
                    float.Parse(xyz[1], CultureInfo.InvariantCulture),
                    float.Parse(xyz[2], CultureInfo.InvariantCulture)));
            }
            loaded.Add(joints.ToArray());
        }
        frames = loaded;
        frameIndex = -1;
    }

    /// <summary>Adds a frame after the ones already given (null = no body).</summary>
    public void PushFrame(Vector3[] joints)
    {
        frames.Add(joints);
    }

    void Update()
    {
        if (frameIndex + 1 < frames.Count) frameIndex++;
        Vector3[] joints = frameIndex >= 0 ? frames[frameIndex] : null;
        HasBody = joints != null;
        CurrentBody = new sl.ObjectDataSDK { skeletonJointPosition = joints };
    }

    void LateUpdate()
    {
        if (readySent) return;
        readySent = true;
        if (OnZEDReady != null) OnZEDReady();
    }
}
