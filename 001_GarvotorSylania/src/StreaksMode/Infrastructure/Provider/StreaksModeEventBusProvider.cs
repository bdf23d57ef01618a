/*
 * One static UniRx Subject carries GameProgress events. Emitters push into it and receivers
 * subscribe to that same object, so both sides share one stream for the life of the process.
 */
using UniRx;
using Garvotor.Sylania.StreaksMode.Presentation.Widgets;

namespace Garvotor.Sylania.StreaksMode.Infrastructure.Provider
{
    public static class StreaksModeEventBusProvider
    {
        private static readonly Subject<GameProgress> gameProgress = new Subject<GameProgress>();

        public static IObserver<GameProgress> ProvideGameProgressEmitter()
        {
            return gameProgress;
        }

        public static IObservable<GameProgress> ProvideGameProgressReceiver()
        {
            return gameProgress;
        }
    }
}
