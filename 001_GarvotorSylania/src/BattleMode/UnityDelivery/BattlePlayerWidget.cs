/*
 * Shows one player slot in a battle. It displays either a profile with name, avatar, chance count
 * and optional elo rating, or a waiting placeholder when no profile is given. Setup must supply
 * the translator before a waiting slot is shown, since that path translates its name. The chance
 * label changes through a scale animation whose text swap waits on a timer kept in subscriptions,
 * and that timer is disposed when the object is disabled.
 */
using System;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.UnityDelivery.Widgets;
using Garvotor.Translation;
using Garvotor.UnityTranslationClient;
using Garvotor.Utilities.Rx;
using Functional.Maybe;
using TMPro;
using UniRx;
using UnityEngine;

namespace Garvotor.Sylania.BattleMode.UnityDelivery
{
    public class BattlePlayerWidget : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI playerName;
        [SerializeField] private ParameterizedLocalizedTextMeshPro playerChances;
        [SerializeField] private UserAvatar avatar;
        [SerializeField] private GameObject waitingObject;
        [SerializeField] private GameObject eloContainer;
        [SerializeField] private TextMeshProUGUI eloLabel;
        private Translator translator;
        private readonly Disposer subscriptions = Disposer.Create();
        /// <summary>
        /// The last chance text sent to the label. Because it starts empty, the first update always
        /// animates.
        /// </summary>
        private string chances = String.Empty;

        public void Setup(Translator translator)
        {
            this.translator = translator;
        }

        public void Show(Maybe<UserProfile> maybeProfile, int chances, Maybe<int> eloRating)
        {
            gameObject.SetActive(true);

            maybeProfile
                .Do(profile =>
                {
                    SetProfile(profile, chances, eloRating);
                })
                .DoWhenAbsent(SetAsWaitingOpponent);
        }

        private void SetProfile(UserProfile profile, int chances, Maybe<int> eloRating)
        {
            waitingObject.SetActive(false);
            // The rating container is visible only when a rating exists. Without a rating, the
            // label is not written and keeps its previous text.
            eloContainer.SetActive(eloRating.HasValue);
            eloRating.Do(rating => { eloLabel.text = rating.ToString(); });
            playerName.text = profile.DisplayName;
            avatar.Show(profile, false);
            UpdatePlayerChances(playerChances, chances.ToString());
        }

        private void SetAsWaitingOpponent()
        {
            waitingObject.SetActive(true);
            eloContainer.SetActive(false);
            playerName.text = translator.Translate("TID_waiting");
            avatar.ShowUnassigned(GameMode.BATTLE);
            UpdatePlayerChances(playerChances, "-");
        }

        private void OnDisable()
        {
            subscriptions.Dispose();
        }

        private void UpdatePlayerChances(ParameterizedLocalizedTextMeshPro label, string chances)
        {
            // Identical text is skipped, so showing the same count twice does not replay the
            // animation. For example, 3 then 3 animates once, while "-" from waiting followed by 3
            // animates again.
            if(this.chances == chances) return;
            
            var animator = label.GetComponent<Animator>();
            animator.SetTrigger("PlayScale");

            // The text is swapped about 0.18 s after the PlayScale trigger. Disposing
            // subscriptions on disable cancels a swap that is still pending.
            subscriptions
                .Add(Observable.Timer(TimeSpan.FromSeconds(0.1826000064611435f))
                    .Subscribe(_ =>
                    {
                        label.RefreshByPosition(chances);
                    }));
            // The new text is stored at once rather than when the timer fires, so a repeat call
            // within the delay is already skipped.
            this.chances = chances;
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
