/*
 * Supplies avatar textures as observables. A profile that allows it gets its Facebook picture;
 * otherwise the avatar is one of six built-in character textures, picked from the username. There
 * is also a placeholder avatar for each game mode. The built-in table is filled lazily on first
 * use from the serialized texture fields of this asset.
 */
using System;
using UnityEngine;
using UniRx;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Factories;

namespace Garvotor.Sylania.Shared.UnityDelivery.Widgets
{
    [CreateAssetMenu(fileName = "Avatars", menuName = "Sylania/Avatars")]
    public class AvatarWidget : ScriptableObject
    {
        [SerializeField]
        private Texture TinaAvatar;
        [SerializeField]
        private Texture PopAvatar;
        [SerializeField]
        private Texture TitoAvatar;
        [SerializeField]
        private Texture HectorAvatar;
        [SerializeField]
        private Texture AlbertAvatar;
        [SerializeField]
        private Texture BonzoAvatar;
        [SerializeField]
        private Texture UnassignedClassic;
        [SerializeField]
        private Texture UnassignedBattle;

        /// <summary>
        /// Keys 0 to 5 match the remainder computed in GenericAvatar. Init fills it only while it
        /// is empty, since a second Add of the same key would throw.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<long, Texture> avatars = new System.Collections.Generic.Dictionary<long, Texture>();

        private void Init()
        {
            avatars.Add(0L, TinaAvatar);
            avatars.Add(1L, PopAvatar);
            avatars.Add(2L, TitoAvatar);
            avatars.Add(3L, HectorAvatar);
            avatars.Add(4L, AlbertAvatar);
            avatars.Add(5L, BonzoAvatar);
        }

        public UniRx.IObservable<Texture> GetAvatar(UserProfile profile)
        {
            if (profile.IsFromFacebook && profile.ShowFacebookPicture)
            {
                // Emits the generic avatar first, then the Facebook image. If the fetch fails, the
                // error is replaced by the generic avatar again, so subscribers never see the
                // error.
                return FacebookImageRepository()
                    .Get(profile.FacebookId)
                    .Catch((Exception error) => Observable.Return(GenericAvatar(profile.Username)))
                    .StartWith(GenericAvatar(profile.Username));
            }
            return Observable.Return(GenericAvatar(profile.Username));
        }

        public UniRx.IObservable<Texture> GetUnassignedAvatar(GameMode gameMode)
        {
            // Both battle modes share the battle placeholder; every other mode gets the classic
            // one.
            switch (gameMode)
            {
                case GameMode.CLASSIC:
                    return Observable.Return(UnassignedClassic);
                case GameMode.BATTLE:
                    return Observable.Return(UnassignedBattle);
                case GameMode.BATTLE_FRIENDLY:
                    return Observable.Return(UnassignedBattle);
                default:
                    return Observable.Return(UnassignedClassic);
            }
        }

        private FacebookImageRepository FacebookImageRepository()
        {
            return InfrastructureFactory.FacebookImageRepository();
        }

        private Texture GenericAvatar(string displayName)
        {
            if (avatars.Count == 0)
            {
                Init();
            }
            // Within a run, the same username always gives the same avatar: a hash of 17 gives 17
            // % 6 = 5, which is BonzoAvatar.
            var avatarKey = Math.Abs(displayName.GetHashCode()) % avatars.Count;
            return avatars[avatarKey];
        }
    }
}
