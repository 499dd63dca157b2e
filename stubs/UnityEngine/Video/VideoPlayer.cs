// Stand-in for Unity's VideoPlayer: preparing takes a frame, playing prints the URL; nothing is decoded.
using System;

namespace UnityEngine.Video
{
    public class VideoPlayer : Behaviour
    {
        public string url { get; set; }
        public bool isPrepared { get; private set; }
        public bool isPlaying { get; private set; }
        public Texture texture { get; private set; }

        public void Prepare()
        {
            if (isPrepared) return;
            EngineHost.OnFrame += Prepared;
        }

        void Prepared()
        {
            EngineHost.OnFrame -= Prepared;
            isPrepared = true;
            // An empty texture named after the URL; Unity's would hold the decoded frames.
            texture = new Texture { name = url };
        }

        public void Play()
        {
            isPlaying = true;
            Console.WriteLine("[Video] play " + url);
        }

        public void Pause() { isPlaying = false; }
    }
}
