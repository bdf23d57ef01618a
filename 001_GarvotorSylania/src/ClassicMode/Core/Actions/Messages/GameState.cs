/*
 * Snapshot of a game as seen by the player: its id, the opponent, each side's won categories,
 * charges, round and language.
 */
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Domain;
using System.Collections.Generic;

namespace Garvotor.Sylania.ClassicMode.Core.Actions.Messages
{
    public class GameState
    {
        public readonly long Id;
        public readonly OpponentDetails OpponentDetails;
        /// <summary>
        /// Readonly fixes only the reference. The constructor stores the caller's collection
        /// instances as given, and their contents can still be changed by whoever holds them.
        /// </summary>
        public readonly ICollection<Category> MyCharacters;
        public readonly ICollection<Category> OpponentCharacters;
        public readonly int MyCharges;
        public readonly int Round;
        public readonly string Language;

        public GameState(long id,
                        OpponentDetails opponentDetails,
                        ICollection<Category> myCharacters,
                        ICollection<Category> opponentCharacters,
                        int myCharges,
                        int round,
                        string language)
        {
            Id = id;
            OpponentDetails = opponentDetails;
            MyCharacters = myCharacters;
            OpponentCharacters = opponentCharacters;
            MyCharges = myCharges;
            Round = round;
            Language = language;
        }
    }
}
