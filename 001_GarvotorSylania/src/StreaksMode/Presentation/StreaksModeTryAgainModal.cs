/*
 * Try-again modal contract that shows the achieved versus required streak and raises play and
 * close events. It also exposes a minishop widget whose power-ups section can be toggled.
 */
using Garvotor.Sylania.Minishop.UnityDelivery;
using System;

namespace Garvotor.Sylania.StreaksMode.Presentation
{
    public interface StreaksModeTryAgainModal
    {
        event Action OnPlay;

        event Action OnClose;

        void Show(int achievedStreak, int requiredStreak);

        void Hide();

        UnityMinishopWidget GetMinishopView();

        void TogglePowerUpsMinishop(bool minishopEnabled);
    }
}
