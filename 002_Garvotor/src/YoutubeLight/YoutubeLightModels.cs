/*
 * Enumerates stream kinds as adaptive audio or video, audio codecs, and video formats, with None
 * or Unknown as fallback values.
 */
namespace YoutubeLight
{
    public enum AdaptiveType
    {
        None,
        Audio,
        Video
    }

    public enum AudioType
    {
        Aac,
        Mp3,
        Vorbis,
        Unknown
    }

    public enum VideoType
    {
        Mobile,
        Flash,
        Mp4,
        WebM,
        Unknown
    }
}
