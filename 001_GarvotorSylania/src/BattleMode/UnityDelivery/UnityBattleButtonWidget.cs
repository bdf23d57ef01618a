/*
 * Battle entry button that plays a click sound and raises OnClick. A tap on the button passes
 * false, and TriggerClick passes true, so handlers can tell a user tap from a call made in code.
 * Setup must run before any click or Show call, since those use the sound player and translator it
 * stores.
 */
using System;
using Garvotor.Sylania.BattleMode.Core.Domain;
using Garvotor.Sylania.BattleMode.Presentation.Widget;
using Garvotor.Sylania.Shared.UnityDelivery;
using Garvotor.Translation;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.BattleMode.UnityDelivery
{
    public class UnityBattleButtonWidget : MonoBehaviour, BattleButtonWidget
    {
        [SerializeField] private Button BattleButton;
        [SerializeField] private TextMeshProUGUI StatusButton;
        [SerializeField] private AudioClip buttonSound;
        private SoundPlayer soundPlayer;
        private Translator translator;

        public event Action<bool> OnClick;

        public void Setup(SoundPlayer soundPlayer, Translator translator)
        {
            this.soundPlayer = soundPlayer;
            this.translator = translator;
        }

        private void Awake() =>
            BattleButton.onClick.AddListener(() =>
            {
                soundPlayer.Play(buttonSound);
                // OnClick has no default handler, so a subscriber must be attached before the
                // button is clicked.
                OnClick(false);
            });

        public void Show(BattleState battleState)
        {
            gameObject.SetActive(true);
            // The battleState argument is not read; every call shows the same resume text.
            StatusButton.text = translator.Translate("TID_tournament_resume");
        }

        /// <summary>
        /// Having no data is shown the same way as having no game.
        /// </summary>
        public void ShowWhenNoData() => ShowWhenNoGame();

        public void ShowWhenNoGame()
        {
            gameObject.SetActive(true); 
            StatusButton.text = translator.Translate("TID_modes_td_subtitle");
        }

        public void Hide() => gameObject.SetActive(false);

        public void ShowTimer(int secondsLeft)
        {
        }

        public void TriggerClick()
        {
            soundPlayer.Play(buttonSound);
            OnClick(true);
        }
    }
}
