/*
 * Declares the server calls for classic mode. These create games (open, against a player id or
 * against a Facebook id), resign a game or a turn, list game summaries, reject invitations and
 * read a game's turn or state. Each call returns a UniRx observable of the response.
 */
using System.Collections.Generic;
using Garvotor.Sylania.ClassicMode.Core.Actions;
using Garvotor.Sylania.ClassicMode.Core.Actions.Messages;
using Garvotor.Sylania.Inventory.Core;
using Garvotor.Sylania.Inventory.Core.Actions;
using UniRx;

namespace Garvotor.Sylania.ClassicMode.Core.Domain
{
    public interface ClassicModeGateway
    {
        IObservable<GameInMyTurn> CreateGame(string language);
        IObservable<GameInMyTurn> CreateGameAgainstOpponent(string language, long opponentId);
        IObservable<GameInMyTurn> CreateGameAgainstFacebookOpponent(string language, string facebookId);
        IObservable<GameSummary> ResignGame(long gameId);
        IObservable<Unit> ResignTurn(long gameId);
        IObservable<List<GameSummary>> FindGameSummaries();
        
        /// <summary>
        /// Sends one step's guesses and consumables used, together with the question rate and step
        /// type, then emits the resulting GameAdvanced.
        /// </summary>
        IObservable<GameAdvanced> GuessAndGetNextStep(long gameId, List<PlayerGuess> guesses,
           List<ConsumablesRepository.ConsumableUsed> consumablesUsed, QuestionRate rate, string stepType);
        
        IObservable<Unit> RejectGameInvitation(long gameId);
        IObservable<GameInMyTurn> GetGameInMyTurn(long gameId);
        IObservable<GameState> GetGameState(long gameId);
    }
}
