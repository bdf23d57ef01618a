/*
 * Shows the end-of-game popup for a classic game, with win, loss or game-over variants that set
 * the sound, title, avatars, score and the crowns and confetti effects. Show stores the
 * EndOfGameBundle and applies it, which raises ViewOpened. The presenter hooked up in Awake is
 * then expected to call ShowWin, ShowLose or ShowFinished. Rematch and Close pass through to the
 * stored bundle's callbacks, so Show must run before either of them. Setup must supply the sound
 * player and translator before any Show* method runs.
 */
using System;
using Garvotor.Sylania.ClassicMode.Core.Actions.Messages;
using Garvotor.Sylania.ClassicMode.Infrastructure.Provider;
using Garvotor.Sylania.ClassicMode.Presentation.Modals;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Presentation;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using Garvotor.Sylania.Shared.UnityDelivery;
using Garvotor.Sylania.Shared.UnityDelivery.Modals;
using Garvotor.Sylania.Shared.UnityDelivery.Widgets;
using Garvotor.Sylania.Utils;
using Garvotor.Translation;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Unit = UniRx.Unit;

namespace Garvotor.Sylania.ClassicMode.UnityDelivery.Modals
{
	public class UnityEndOfGameModal : MonoBehaviour, EndOfGameModal, BackAble, Hideable, Showable<UnityEndOfGameModal>
	{
		[SerializeField] private PopupDisplayHandler popupDisplayHandler;

		[SerializeField] private TextMeshProUGUI title;
		[SerializeField] private TextMeshProUGUI myName;
		[SerializeField] private TextMeshProUGUI opponentName;
		[SerializeField] private TextMeshProUGUI score;
		[SerializeField] private Button closeButton;
		[SerializeField] private Button rematchButton;
		[SerializeField] private AudioClip gameWonSound;
		[SerializeField] private AudioClip gameLostSound;
		[SerializeField] private UserAvatar playerAvatar;
		[SerializeField] private UserAvatar opponentAvatar;
		[SerializeField] private TextMeshProUGUI crowns;
		[SerializeField] private GameObject crownsContainer;
		[SerializeField] private GameObject youWonContainer;
		[SerializeField] private GameObject youLostContainer;
		[SerializeField] private GameObject[] confettis;

		private SoundPlayer soundPlayer;
		private Translator translator;
		private EndOfGameBundle viewBundle;
		
		public event Action OnCloseButtonClicked;
		public event Action OnRematchButtonClicked;
		public event Action<GameSummary, bool, bool> ViewOpened;

		public void Setup(SoundPlayer soundPlayer, Translator translator)
		{
			this.soundPlayer = soundPlayer;
			this.translator = translator;
		}

		/// <summary>
		/// Wires both buttons, hides the object and hands it to the popup handler before the
		/// presenter is provided. The rematch button disables itself after one click so the request
		/// cannot be sent twice; ShowRematchButton turns it back on.
		/// </summary>
		void Awake()
		{
			closeButton.onClick.AddListener(() => OnCloseButtonClicked());
			
			rematchButton.onClick.AddListener(() =>
			{
				OnRematchButtonClicked();
				rematchButton.interactable = false;
			});
			
			gameObject.SetActive(false);
			popupDisplayHandler.Setup(gameObject);
			
			ClassicModePresenterProvider.ProvideEndOfGamePresenter(this);
		}

		/// <summary>
		/// The bundle must really be an EndOfGameBundle, because any other ViewBundle makes the
		/// cast throw InvalidCastException. It is stored before Apply so that Rematch and Close can
		/// use it afterwards.
		/// </summary>
		public IObservable<Unit> Show(ViewBundle<UnityEndOfGameModal> viewBundle)
		{
			this.viewBundle = (EndOfGameBundle) viewBundle;
			viewBundle.Apply(this);

			return Observable.ReturnUnit();
		}

		public void NotifyPresenter(GameSummary summary, bool fx, bool showReward)
		{
			ViewOpened(summary, fx, showReward);
		}
		
		public virtual void ShowWin(UserProfile myProfile, OpponentDetails opponent, int myScore, int opponentScore, int crownsReward, bool showCrowns)
		{
			soundPlayer.Play(gameWonSound);
			
			// The crowns show only when they are allowed and nonzero. For example, showCrowns true
			// with a reward of 0 hides them, while the text is still set to "0".
			crownsContainer.SetActive(showCrowns && crownsReward != 0);
			crowns.text = crownsReward.ToString();
			// Confetti is reset here and only turned on later by TriggerConfetti.
			ToggleConfettis(false);
			ShowAnimation(won: true);
			ShowRematchButton(opponent.Assigned);
			Show(myProfile, OpponentName(opponent), myScore, opponentScore, Translate("TID_bingo_you_won"), opponent.Assigned);
		}

		public virtual void ShowLose(UserProfile myProfile, OpponentDetails opponent, int myScore, int opponentScore)
		{
			soundPlayer.Play(gameLostSound);

			crownsContainer.SetActive(false);
			ToggleConfettis(false);
			ShowAnimation(won: false);
			ShowRematchButton(opponent.Assigned);
			Show(myProfile, OpponentName(opponent), myScore, opponentScore, Translate("TID_you_lost"), opponent.Assigned);
		}
		
		/// <summary>
		/// Matches ShowLose except for the game-over title. It also plays the lost sound and shows
		/// the lost animation.
		/// </summary>
		public virtual void ShowFinished(UserProfile myProfile, OpponentDetails opponent, int myScore, int opponentScore)
		{
			soundPlayer.Play(gameLostSound);
			
			crownsContainer.SetActive(false);
			ToggleConfettis(false);
			ShowAnimation(won: false);
			ShowRematchButton(opponent.Assigned);
			Show(myProfile, OpponentName(opponent), myScore, opponentScore, Translate("TID_game_over"), opponent.Assigned);
		}

		public virtual void Hide()
		{
			// The "close" argument is passed to the popup handler, and the returned observable is
			// subscribed without handlers.
			popupDisplayHandler.Close("close").Subscribe();
		}
		
		public Type GetViewType()
		{
			return typeof(UnityEndOfGameModal);
		}

		public virtual void TriggerConfetti()
		{
			ToggleConfettis(true);
		}

		/// <summary>
		/// Uses the bundle stored by the most recent Show, so calling it before any Show throws
		/// NullReferenceException.
		/// </summary>
		public void Rematch(long profileId)
		{
			viewBundle.OnRematch(profileId);
		}
		
		public void Close()
		{
			viewBundle.OnClose();
		}

		private void ToggleConfettis(bool enable)
		{
			foreach (var confetti in confettis)
			{
				confetti.SetActive(enable);
			}
		}

		private string Translate(string key)
		{
			// Every title goes through this method, so titles always appear in upper case.
			return translator.Translate(key).ToUpper();
		}

		private void ShowAnimation(bool won)
		{
			youWonContainer.SetActive(won);
			youLostContainer.SetActive(!won);
		}
		
		/// <summary>
		/// Resetting interactable here undoes the self-disable in the click handler left over from
		/// an earlier showing.
		/// </summary>
		private void ShowRematchButton(bool show)
		{
			rematchButton.gameObject.SetActive(show);
			rematchButton.interactable = show;
		}

		/// <summary>
		/// Fills in the names, the score shown as "my-theirs" (for example "5-3") and the title. It
		/// then sets the avatars, and only after that opens the popup.
		/// </summary>
		private void Show(UserProfile myProfile, UserProfile opponentProfile, int myScore, int opponentScore, string titleText, bool opponentAssigned)
		{
			myName.text = myProfile.DisplayName;
			opponentName.text = opponentProfile.DisplayName;
			score.text = $"{myScore}-{opponentScore}";
			
			title.text = titleText;
			
			playerAvatar.Show(myProfile, false);

			if (opponentAssigned)
			{
				opponentAvatar.Show(opponentProfile, allowsNavigation: true);
			}
			else
			{
				opponentAvatar.ShowUnassigned(GameMode.CLASSIC);
			}
			
			popupDisplayHandler.Open(string.Empty).Subscribe();
		}

		private UserProfile OpponentName(OpponentDetails opponent)
		{
			// For an unassigned opponent, builds a profile with id 0 whose display name is the
			// translated random-opponent label, so Show can treat both cases the same way.
			return opponent.Assigned ? opponent.Profile : UserProfile.NotFromFacebook(0, translator.Translate("TID_button_random_opponent"));
		}

		/// <summary>
		/// The back action runs the close button's own listener, so it behaves exactly like a tap
		/// on that button.
		/// </summary>
		public void OnBack()
		{
			closeButton.SimulateClick();
		}
	}
}
