/*
 * Asynchronous roulette collection, per user id: the active roulette, the next one, marking one
 * active by its id, and the full list. Marking also emits a Roulette.
 */
using roulette.Assets.Package.Scripts.Garvotor.Sylania.Roulettes.Core.Domain;
using System.Collections.Generic;
using UniRx;

namespace Garvotor.Sylania.ClassicMode.Shared
{
    public interface ClassicModeRoulettesCollectionGateway
    {
        IObservable<Roulette> GetActiveRouletteFor(long userId);
        IObservable<Roulette> GetNextRouletteFor(long userId);
        IObservable<Roulette> MarkActiveRouletteFor(long userId, string rouletteId);
        IObservable<List<Roulette>> GetRoulettesFor(long userId);
    }
}
