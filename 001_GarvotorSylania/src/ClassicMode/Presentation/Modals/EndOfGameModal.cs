/*
 * Classic mode end-of-game modal. ShowFinished, ShowLose and ShowWin each take the player's
 * profile, the opponent and both scores. ViewOpened carries the game summary and two flags. Close
 * and rematch clicks arrive as events. Rematch takes a profile id, and Setup passes in the sound
 * player and translator.
 */
using Garvotor.Sylania.ClassicMode.Core.Actions.Messages;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.UnityDelivery;
using Garvotor.Translation;
using System;

namespace Garvotor.Sylania.ClassicMode.Presentation.Modals
{
    public interface EndOfGameModal
    {
        event Action OnCloseButtonClicked;

        event Action OnRematchButtonClicked;
        
        event Action<GameSummary, bool, bool> ViewOpened;

        void Setup(SoundPlayer soundPlayer, Translator translator);

        void Hide();

        void ShowFinished(UserProfile myProfile, OpponentDetails opponent, int myScore, int opponentScore);

        void ShowLose(UserProfile myProfile, OpponentDetails opponent, int myScore, int opponentScore);

        /// <summary>
        /// Only the win view takes a crowns reward and a flag for whether to show it.
        /// </summary>
        void ShowWin(UserProfile myProfile, OpponentDetails opponent, int myScore, int opponentScore, int crownsReward,
            bool showCrowns);

        void TriggerConfetti();

        void Rematch(long profileId);

        void Close();
    }
}
