/*
 * Keeps the user id in Unity PlayerPrefs under one fixed key. GetUserId returns Nothing until
 * SaveUserId has stored a value, and each save is flushed to disk immediately.
 */
using Functional.Maybe;
using SocialModule.Core.Domain.Social;
using UnityEngine;

namespace SocialModule.Core.Infraestructure.Clan
{
    public class UserInfoRepositoryPlayerPrefs : UserInfoRepository
    {
        private const string UserIdKey = "SocialModule.UserId";

        public Maybe<string> GetUserId()
        {
            return PlayerPrefs.HasKey(UserIdKey) ? PlayerPrefs.GetString(UserIdKey).ToMaybe() : Maybe<string>.Nothing;
        }

        public void SaveUserId(string userId)
        {
            PlayerPrefs.SetString(UserIdKey, userId);
            PlayerPrefs.Save();
        }
    }
}
