/*
 * Persists the user's clan as JSON in Unity PlayerPrefs under one fixed key. Put builds an
 * InfoClanDto from the clan, serializes it and saves at once. Get deserializes the stored string
 * and maps the DTO back to a Clan through the injected MapClan. Remove deletes the key, and a
 * missing or empty stored string counts as no clan.
 */
using Almenix.Core.Actions.Clans;
using Almenix.Core.Domain.Clans;
using Almenix.Core.Infrastructure.Clans.Dtos;
using Almenix.Core.Infrastructure.Utils;
using UniRx;
using Functional.Maybe;
using UnityEngine;
using static WebSocketSharp.Ext;

namespace Almenix.Core.Infrastructure.Clans
{
    public class PlayerPrefsUserClanRepository : UserClanRepository
    {
        private readonly MapClan mapClan;

        public PlayerPrefsUserClanRepository(MapClan mapClan)
        {
            this.mapClan = mapClan;
        }

        private static string GetClanKey()
        {
            // The key is the namespace plus ".UserClan", and every read, write and delete uses it.
            return typeof(PlayerPrefsUserClanRepository).Namespace + ".UserClan";
        }

        public UniRx.IObservable<Unit> Put(Clan clan)
        {
            // The save finishes before the observable is returned, so the write happens even if
            // nobody subscribes.
            SaveClan(clan);
            return UniRx.Observable.ReturnUnit();
        }

        public void Remove()
        {
            PlayerPrefs.DeleteKey(GetClanKey());
        }

        public UniRx.IObservable<Clan> Get()
        {
            return GetClanFromPlayerPrefs();
        }

        public bool IsEmpty()
        {
            return string.IsNullOrEmpty(PlayerPrefs.GetString(GetClanKey()));
        }

        private IObservable<Clan> GetClanFromPlayerPrefs()
        {
            // An empty Maybe becomes an empty observable, so Get completes without emitting when
            // no clan is stored.
            return ClanSavedClanFromPerfs().SelectOrElse(Observable.Return, Observable.Empty<string>)
                .SelectMany(clanJson => mapClan.Execute(Serializer.Deserialize<InfoClanDto>(clanJson)));
        }

        private static Maybe<string> ClanSavedClanFromPerfs()
        {
            var clanJson = PlayerPrefs.GetString(GetClanKey());
            return clanJson.IsNullOrEmpty() ? Maybe<string>.Nothing : clanJson.ToMaybe();
        }

        private static void SaveClan(Clan clan)
        {
            PlayerPrefs.SetString(GetClanKey(), Serializer.Serialize(InfoClanDto.fromClan(clan)));
            PlayerPrefs.Save();
        }
    }
}
