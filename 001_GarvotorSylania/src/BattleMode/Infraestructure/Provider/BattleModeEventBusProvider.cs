/*
 * Holds two process-wide UniRx Subjects, one for the current player scores and one for seconds
 * left in the game, and hands each out either as an IObserver for the code that publishes or as an
 * IObservable for the code that listens. Both views are the same Subject, so anything emitted
 * reaches every current subscriber, and a subscriber added later gets none of the earlier values.
 */
using Garvotor.Sylania.BattleMode.Core.Domain;
using Garvotor.Sylania.QuestionDisplay.Infrastructure.Providers;
using UniRx;

namespace Garvotor.Sylania.BattleMode.Infraestructure.Provider
{
    public class BattleModeEventBusProvider
    {
        /// <summary>
        /// Static readonly, so one stream serves every battle for the application's lifetime;
        /// completing or erroring it would end it for all later subscribers.
        /// </summary>
        private static readonly Subject<CurrentPlayerScores> currentPlayerScore = new Subject<CurrentPlayerScores>();

        private static readonly Subject<int> gameSecondsLeft = new Subject<int>();

        public static IObserver<CurrentPlayerScores> ProvideCurrentPlayerScoresEmitter()
        {
            return currentPlayerScore;
        }

        public static IObservable<CurrentPlayerScores> ProvideCurrentPlayerScoresReceiver()
        {
            return currentPlayerScore;
        }

        public static IObserver<int> ProvideGameSecondsLeftEmitter()
        {
            return gameSecondsLeft;
        }

        public static IObservable<int> ProvideGameSecondsLeftReceiver()
        {
            return gameSecondsLeft;
        }
    }
}
