/*
 * Countdown display for a battle. SetTime takes fractional seconds, and Setup passes in the
 * translator.
 */
using Garvotor.Translation;

namespace Garvotor.Sylania.BattleMode.Presentation.Widget
{
    public interface BattleTimerWidget
    {
        void Setup(Translator translator);
        void Show();
        void SetTime(float seconds);
        void Hide();
    }
}
