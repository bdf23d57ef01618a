/*
 * Server operations for classic mode games, each returning an observable. They cover creating a
 * game against anyone or a chosen opponent, resigning a game or a turn, and listing summaries.
 * Guesses are submitted with consumables and a rate to get the next step, and a game or its state
 * can be loaded by id. Several calls also carry allowMedia.
 */
using Garvotor.Sylania.ClassicMode.Core.Actions.Messages;
using Garvotor.Sylania.Inventory.Core.Domain;
using System.Collections.Generic;
using Garvotor.Sylania.ClassicMode.Core;
using UniRx;

namespace Garvotor.Sylania.PowerUps.Core.Domain
{
    public interface ClassicModeGateway
    {
        IObservable<GameInMyTurn> CreateGame(string language, bool allowMedia);
        IObservable<GameInMyTurn> CreateGameAgainstOpponent(string language, long opponentId, bool allowMedia);
        IObservable<GameSummary> ResignGame(long gameId);
        IObservable<Unit> ResignTurn(long gameId, bool allowMedia);
        /// <summary>
        /// Marked obsolete; FindGameSummaries returns the same list type.
        /// </summary>
        [System.Obsolete]
        IObservable<List<GameSummary>> FindGameSummariesWithQuestions();
        IObservable<List<GameSummary>> FindGameSummaries();
        IObservable<GameAdvanced> GuessAndGetNextStep(long gameId, List<PlayerGuess> guesses, List<ConsumableUsed> consumablesUsed, QuestionRate rate, string stepType, bool allowMedia);
        IObservable<Unit> RejectGameInvitation(long gameId);
        IObservable<GameInMyTurn> GetGameInMyTurn(long gameId, bool allowMedia);
        IObservable<GameState> GetGameState(long gameId);
    }
}
