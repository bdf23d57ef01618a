/*
 * Gives the classic game per-player access to the roulettes collection. Each method passes the
 * user id to one roulettes action and returns that action's observable unchanged.
 */
using System.Collections.Generic;
using Garvotor.Sylania.ClassicMode.Shared;
using roulette.Assets.Package.Scripts.Garvotor.Sylania.Roulettes.Core.Domain;
using roulette.Assets.Package.Scripts.Garvotor.Sylania.Roulettes.Core.Domain.Actions;
using UniRx;

namespace Garvotor.Sylania.Integration.ClassicMode
{
    /// <summary>
    /// The roulette designs a player owns and the one drawn on the classic game's board, from the
    /// roulettes collection.
    /// </summary>
    public class ClassicModeRoulettesCollectionModuleGateway : ClassicModeRoulettesCollectionGateway
    {
        /// <summary>
        /// There is one action for each gateway method, and the constructor requires all four.
        /// </summary>
        private readonly GetActiveRoulette getActiveRoulette;
        private readonly GetNextRoulette getNextRoulette;
        private readonly MarkActiveRoulette markActiveRoulette;
        private readonly GetRoulettes getRoulettes;

        public ClassicModeRoulettesCollectionModuleGateway(GetActiveRoulette getActiveRoulette,
            GetNextRoulette getNextRoulette, MarkActiveRoulette markActiveRoulette, GetRoulettes getRoulettes)
        {
            this.getActiveRoulette = getActiveRoulette;
            this.getNextRoulette = getNextRoulette;
            this.markActiveRoulette = markActiveRoulette;
            this.getRoulettes = getRoulettes;
        }

        /// <summary>
        /// The design currently drawn on the board for this user.
        /// </summary>
        public IObservable<Roulette> GetActiveRouletteFor(long userId)
        {
            return getActiveRoulette.Execute(userId);
        }

        /// <summary>
        /// The roulette that follows the active one for this user, as GetNextRoulette decides it.
        /// </summary>
        public IObservable<Roulette> GetNextRouletteFor(long userId)
        {
            return getNextRoulette.Execute(userId);
        }

        /// <summary>
        /// Makes rouletteId the user's active design and emits a Roulette from that action. How an
        /// unknown id is handled is up to MarkActiveRoulette.
        /// </summary>
        public IObservable<Roulette> MarkActiveRouletteFor(long userId, string rouletteId)
        {
            return markActiveRoulette.Execute(userId, rouletteId);
        }

        public IObservable<List<Roulette>> GetRoulettesFor(long userId)
        {
            return getRoulettes.Execute(userId);
        }
    }
}
