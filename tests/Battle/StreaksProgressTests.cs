using System;
using System.Collections.Generic;
using Garvotor.Sylania.StreaksMode.Infrastructure.Provider;
using Garvotor.Sylania.StreaksMode.Presentation.Widgets;
using Xunit;

namespace Tests.Battle
{
    /// <summary>
    /// While a streak is played, the question screen's header shows the streak against the
    /// stage's goal, as the question presenter emits it on the streaks event bus.
    /// </summary>
    public class StreaksProgressTests
    {
        [Fact]
        public void HeaderFollowsTheStreakOnlyWhileItIsOnScreen()
        {
            var header = new Header();
            new ProgressHeaderWidgetPresenter(header, StreaksModeEventBusProvider.ProvideGameProgressReceiver());
            var emitter = StreaksModeEventBusProvider.ProvideGameProgressEmitter();

            header.Show();
            emitter.OnNext(new GameProgress(2, 5));
            header.Hide();
            emitter.OnNext(new GameProgress(3, 5));

            Assert.Equal(new List<string> { "2/5" }, header.Values);
        }

        private class Header : ProgressHeaderWidget
        {
            public readonly List<string> Values = new List<string>();

            public event Action OnShow = () => { };
            public event Action OnHide = () => { };

            public void Show() => OnShow();
            public void Hide() => OnHide();
            public void SetProgressValue(int current, int goal) => Values.Add(current + "/" + goal);
        }
    }
}
