// Stand-in for AVPro Video's MediaPlayer (RenderHeads.Media.AVProVideo): keeps the opened file and
// whether it plays; nothing is decoded or shown.
using System.IO;
using UnityEngine;

namespace RenderHeads.Media.AVProVideo
{
    public interface IMediaControl
    {
        void Play();
        void Pause();
        void Stop();
        bool IsPlaying();
    }

    public class MediaPlayer : MonoBehaviour
    {
        public enum FileLocation
        {
            AbsolutePathOrURL,
        }

        /// <summary>The path of the opened video.</summary>
        public string m_VideoPath;

        private bool hasMedia;
        private bool playing;

        /// <summary>Playback of the opened video.</summary>
        public IMediaControl Control
        {
            get { return new Playback(this); }
        }

        /// <summary>Opens the file (an absolute path); false, and a log line, if it does not exist.</summary>
        public bool OpenVideoFromFile(FileLocation location, string path, bool autoPlay = true)
        {
            playing = false;
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                Debug.LogError("[AVProVideo] cannot open video: " + path);
                hasMedia = false;
                return false;
            }
            m_VideoPath = path;
            hasMedia = true;
            playing = autoPlay;
            return true;
        }

        private class Playback : IMediaControl
        {
            private readonly MediaPlayer player;

            public Playback(MediaPlayer player)
            {
                this.player = player;
            }

            public void Play()
            {
                if (player.hasMedia) player.playing = true;
            }

            public void Pause()
            {
                player.playing = false;
            }

            public void Stop()
            {
                player.playing = false;
            }

            public bool IsPlaying()
            {
                return player.playing;
            }
        }
    }
}
