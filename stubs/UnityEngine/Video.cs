// Stands in for UnityEngine.Video.VideoPlayer: no video decoding here; the player reports no frames, and shows a blank frame once started.
namespace UnityEngine.Video
{
    public sealed partial class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);

        public event EventHandler started;

        private Texture frameTexture;

        public event EventHandler prepareCompleted;

        public event EventHandler loopPointReached;

        public string url { get; set; }

        public long frame { get; set; }

        public ulong frameCount
        {
            get { return 0; }
        }

        public float frameRate
        {
            get { return 30f; }
        }

        public double time { get; set; }

        public bool isPlaying { get; private set; }

        public bool isPrepared { get; private set; }

        public bool isLooping { get; set; }

        public bool playOnAwake { get; set; }

        /// <summary>The frame texture, once the video has started (a blank frame: nothing is decoded here).</summary>
        public Texture texture
        {
            get { return frameTexture; }
        }

        public RenderTexture targetTexture { get; set; }

        public void Prepare()
        {
            isPrepared = true;
            if (prepareCompleted != null)
            {
                prepareCompleted(this);
            }
        }

        public void Play()
        {
            isPlaying = true;
            frameTexture = frameTexture ?? targetTexture ?? (Texture)new Texture2D(1, 1);
            if (started != null)
            {
                started(this);
            }
        }

        public void Pause()
        {
            isPlaying = false;
        }

        public void Stop()
        {
            isPlaying = false;
            time = 0;
        }
    }
}

namespace UnityEngine
{
    public partial class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }
    }
}

namespace UnityEngine.Rendering
{
    /// <summary>Stands in for UnityEngine.Rendering.SortingGroup: draw order of a group, kept as set.</summary>
    public sealed partial class SortingGroup : Behaviour
    {
        public int sortingOrder { get; set; }

        public string sortingLayerName { get; set; } = "Default";
    }
}
