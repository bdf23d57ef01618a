/*
 * Stores at most one pending guess in Unity PlayerPrefs as JSON under a single key, so each Put
 * replaces the previous one. Each operation is wrapped in Observable.Defer, so PlayerPrefs is
 * touched only when the returned stream is subscribed, and again on every subscription. Put and
 * Clean swallow exceptions and return Unit, while Find emits nothing when the key is absent and
 * passes failures on as stream errors.
 */
using System;
using Garvotor.Sylania.BattleMode.Core.Domain;
using Garvotor.Sylania.BattleMode.Infraestructure.AntiCheat;
using Newtonsoft.Json;
using UniRx;
using UnityEngine;

namespace Garvotor.Sylania.BattleMode.Infraestructure.AntiCheat
{
    public class UnityPendingGuessRepository : PendingGuessesRepository
    {
        private const string Key = "pending_duel_battle_guesses";

        public UnityPendingGuessRepository()
        {
        }

        public IObservable<Unit> Put(PendingGuess pendingGuess)
        {
            return Observable.Defer(() =>
            {
                try
                {
                    var pendingGuessToStore = PendingGuessPersistible.From(pendingGuess);
                    PlayerPrefs.SetString(Key, JsonConvert.SerializeObject(pendingGuessToStore));
                    return Observable.ReturnUnit();
                }
                catch (Exception _)
                {
                    return Observable.ReturnUnit();
                }
            });
        }

        public IObservable<PendingGuess> Find()
        {
            return Observable.Defer(() =>
            {
                try
                {
                    // An absent key gives an empty stream that completes with no value and no
                    // error.
                    if (!PlayerPrefs.HasKey(Key)) return Observable.Empty<PendingGuess>();
                    var json = PlayerPrefs.GetString(Key);
                    // Text that does not parse as this JSON shape throws here, and the catch turns
                    // that into an error on the returned stream.
                    var pendingGuessPersistible = JsonConvert.DeserializeObject<PendingGuessPersistible>(json);
                    return Observable.Return(pendingGuessPersistible.ToPendingGuess());
                }
                catch (Exception e)
                {
                    return Observable.Throw<PendingGuess>(e);
                }
            });
        }

        public IObservable<Unit> Clean()
        {
            return Observable.Defer(() =>
            {
                try
                {
                    PlayerPrefs.DeleteKey(Key);
                    return Observable.ReturnUnit();
                }
                catch (Exception _)
                {
                    return Observable.ReturnUnit();
                }
            });
        }
    }
}
