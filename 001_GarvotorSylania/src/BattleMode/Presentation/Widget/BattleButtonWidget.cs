/*
 * Entry button for battle mode. Show takes a BattleState, and there are separate calls for no game
 * and for no data. ShowTimer shows the seconds left. Setup passes in the sound player and
 * translator; OnClick carries a bool.
 */
using Garvotor.Sylania.BattleMode.Core.Domain;
using Garvotor.Sylania.Shared.UnityDelivery;
using Garvotor.Translation;
using System;

namespace Garvotor.Sylania.BattleMode.Presentation.Widget
{
    public interface BattleButtonWidget
    {
        event Action<bool> OnClick;

        void Show(BattleState battleState);

        void ShowWhenNoGame();

        void ShowWhenNoData();

        void Hide();

        void ShowTimer(int secondsLeft);

        void Setup(SoundPlayer soundPlayer, Translator translator);
    }
}
