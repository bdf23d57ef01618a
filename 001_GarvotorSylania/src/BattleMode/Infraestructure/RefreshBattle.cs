/*
 * A single-step action that refreshes the battle for a match mode. An empty Maybe is a normal
 * result.
 */
using Garvotor.Sylania.BattleMode.Core.Domain;
using Functional.Maybe;
using UniRx;

namespace Garvotor.Sylania.BattleMode.Infraestructure
{
    public interface RefreshBattle
    {
        IObservable<Maybe<BattleGame>> Execute(BattleMatchMode battleMatchMode);
    }
}
