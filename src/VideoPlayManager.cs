using RenderHeads.Media.AVProVideo;
using UnityEngine;

/// <summary>
/// Plays the training videos of one video page (VideoPlayPageRS or VideoPlayPageSY).
/// </summary>
public class VideoPlayManager : MonoBehaviour
{
    // The page's MediaPlayer; looked up under this page if unset.
    public MediaPlayer mediaPlayer;

    /// <summary>
    /// Opens the video file at path and plays it.
    /// </summary>
    public void setViodeoPlayBtn(string path)
    {
        if (mediaPlayer == null)
            mediaPlayer = GetComponentInChildren<MediaPlayer>(true);
        mediaPlayer.OpenVideoFromFile(MediaPlayer.FileLocation.AbsolutePathOrURL, path, true);
        Debug.Log("播放视频：" + path);
    }
}
