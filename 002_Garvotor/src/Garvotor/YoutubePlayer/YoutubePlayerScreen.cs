/*
 * Drives a YoutubePlayer from UI controls: a play/pause toggle, a stop button, and a progress
 * slider that both follows playback and seeks. Awake wires every listener. Play shows the screen
 * and stores the callback that both Stop and the end of the video invoke with elapsed time and
 * duration, in seconds.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.YoutubePlayer
{
	public class YoutubePlayerScreen : MonoBehaviour, YoutubePlayer
	{
		[SerializeField]
		private RawImage targetImage;
		[SerializeField]
		private Button stopButton;
		[SerializeField]
		private ToggleableButton playPauseButton;
		[SerializeField]
		private Slider progressBar;
		[SerializeField]
		private global::YoutubePlayer player;
		[SerializeField] 
		private bool startHidden = true;
		private Action<double, double> onStop = (_, __) => { };

		private void Awake()
		{
			// Pause is the on-state action, so a click while the button shows "playing" pauses the
			// video.
			playPauseButton.SetOnClickBehaviour(Pause, Resume);
			player.videoPlayer.started += OnVideoStart;
			stopButton.onClick.AddListener(Stop);
			progressBar.onValueChanged.AddListener(SetVideoMoment);
			player.OnVideoFinished.AddListener(OnVideoFinished);
			// The video image stays hidden until the video player raises started.
			targetImage.gameObject.SetActive(false);
			if (startHidden)
			{
				Hide();
			}
		}

		private void Start()
		{
			progressBar.maxValue = 1;
		}

		private void Update()
		{
			// Skipped while frameCount is zero, which avoids dividing by zero before a video is
			// prepared.
			if (player.videoPlayer.frameCount > 0)
			{
				progressBar.Set((float)player.videoPlayer.frame / (float)player.videoPlayer.frameCount);
			}
		}

		public void Play(string youtubeUrl, Action<double, double> onStopBehaviour)
		{
			gameObject.SetActive(true);
			onStop = onStopBehaviour;
			player.Play(youtubeUrl);
		}

		private void SetVideoMoment(float fillAmount)
		{
			player.SkipToPercent(fillAmount);
		}

		private void OnVideoStart(UnityEngine.Video.VideoPlayer videoPlayer)
		{
			playPauseButton.Toggle(true);
			RenderToTexture(videoPlayer);
		}

		private void RenderToTexture(UnityEngine.Video.VideoPlayer videoPlayer)
		{
			targetImage.gameObject.SetActive(true);
			targetImage.texture = videoPlayer.texture;
			targetImage.SizeToParent();
		}

		public void Resume()
		{
			playPauseButton.Toggle(true);
			player.Play();
		}

		public void Pause()
		{
			playPauseButton.Toggle(false);
			player.Pause();
		}

		public void Stop()
		{
			playPauseButton.Toggle(false);
			targetImage.gameObject.SetActive(false);
			progressBar.Set(0);
			onStop.Invoke(GetCurrentTime(), GetVideoDuration());
			player.Stop();
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}

		private double GetVideoDuration()
		{
			// Frame count divided by frame rate, rounded to whole seconds: 3000 frames at 30 fps
			// gives 100.
			var duration = Mathf.RoundToInt(player.videoPlayer.frameCount / player.videoPlayer.frameRate);
			return duration;
		}

		private double GetCurrentTime()
		{
			return player.videoPlayer.time;
		}

		private void OnVideoFinished()
		{
			targetImage.gameObject.SetActive(false);
			// Elapsed time is reported as the rounded duration rather than the player's own time.
			onStop.Invoke(GetVideoDuration(), GetVideoDuration());
		}
	}
}
