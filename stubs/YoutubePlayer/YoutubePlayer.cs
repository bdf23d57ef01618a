// Stands in for the YouTube video player asset's YoutubePlayer component: no YouTube lookup nor video decoding
// here; it hands the link to its VideoPlayer (the engine stand-in's, which shows no frames) and keeps the state.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Video;

public class YoutubePlayer : MonoBehaviour
{
    public VideoPlayer videoPlayer;
    public UnityEvent OnVideoFinished = new UnityEvent();
    public string videoTitle = string.Empty;
    public bool pauseCalled;

    public void Play(string youtubeUrl)
    {
        videoPlayer.url = youtubeUrl;
        Play();
    }

    public void Play()
    {
        pauseCalled = false;
        videoPlayer.Play();
    }

    public void Pause()
    {
        pauseCalled = true;
        videoPlayer.Pause();
    }

    public void Stop()
    {
        pauseCalled = false;
        videoPlayer.Stop();
    }

    public void SkipToPercent(float percent)
    {
        videoPlayer.frame = (long)(percent * videoPlayer.frameCount);
    }

    /// <summary>Seeks to where the pointer lies along the progress bar it was pressed on (screen and canvas share units here).</summary>
    public void TrySkip(PointerEventData eventData)
    {
        var bar = eventData.pointerPress != null ? eventData.pointerPress.GetComponent<RectTransform>() : null;
        if (bar == null || bar.rect.width <= 0)
        {
            return;
        }
        var local = eventData.position.x - bar.position.x;
        SkipToPercent(Mathf.Clamp01((local - bar.rect.xMin) / bar.rect.width));
    }

    public string GetVideoTitle()
    {
        return videoTitle;
    }
}
