/*
 * Holds one player's profile: an id, a username shown with or without a leading "@", optional
 * Facebook identity fields and the seconds since last activity, which decides online status.
 * Instances come only from the static factories, and all of them route through one private
 * constructor. Join data is not set there; the chaining setters SetDaysSinceJoin and SetJoinDate
 * attach it afterwards by changing the instance and returning it.
 */
using System;
using Functional.Maybe;

namespace Garvotor.Sylania.Shared.Core
{
    public class UserProfile
    {
        /// <summary>
        /// Online window: IsOnline compares against 15 * 60 = 900 seconds, so 899 counts as online
        /// and 900 does not.
        /// </summary>
        private const int MaxMinutesToConsiderOnline = 15;
        private const int DefaultDaysSinceJoin = 0;

        public readonly long Id;
        private readonly string username;
        private int daysSinceJoin;
        private string joinDate;
        public readonly string FacebookName;
        public readonly string FacebookId;
        public readonly bool ShowFacebookPicture;
        public readonly bool ShowFacebookName;
        public readonly long SecondsSinceLastActivity;

        protected UserProfile()
        {

        }

        /// <summary>
        /// If secondsSinceLastActivity is omitted it stays long.MaxValue, which always reads as
        /// offline. If facebookId is omitted it keeps the default that IsFromFacebook compares
        /// against, so the profile counts as not from Facebook.
        /// </summary>
        private UserProfile(long id, string username, long secondsSinceLastActivity = long.MaxValue, string facebookId = "",
            string facebookName = null, bool showfacebookPicture = false, bool showfacebookName = false)
        {
            Id = id;
            this.username = username;
            FacebookName = facebookName;
            FacebookId = facebookId;
            ShowFacebookPicture = showfacebookPicture;
            ShowFacebookName = showfacebookName;
            SecondsSinceLastActivity = GetSecondsSinceLastActivity(secondsSinceLastActivity);
            daysSinceJoin = DefaultDaysSinceJoin;
        }

        public bool IsFromFacebook
        {
            get { return FacebookId != string.Empty; }
        }

        public string Username
        {
            // Adds a "@" only when one is missing, so "ana" and "@ana" both yield "@ana".
            get { return (username.StartsWith("@") ? string.Empty : "@") + username; }
        }

        public string CleanUsername
        {
            // Strips at most one leading "@": "@ana" yields "ana", and "@@ana" yields "@ana".
            get { return username.StartsWith("@") ? username.Substring(1) : username; }
        }

        public string DisplayName
        {
            // Uses the Facebook name only when ShowFacebookName is set and FacebookName is
            // non-null; otherwise it falls back to the "@"-prefixed Username.
            get { return ShowFacebookName ? FacebookName ?? Username : Username; }
        }

        public int DaysSinceJoin
        {
            get { return daysSinceJoin.ToMaybe().OrElse(DefaultDaysSinceJoin); }
        }

        public string JoinDate
        {
            get => joinDate;
        }

        /// <summary>
        /// The displayName argument is stored as the username, so Username and DisplayName later
        /// add the "@" prefix to it.
        /// </summary>
        public static UserProfile NotFromFacebook(long id, string displayName)
        {
            return new UserProfile(id, displayName);
        }

        public static UserProfile NotFromFacebook(long id, string displayName, long secondsSinceLastActivity)
        {
            return new UserProfile(id, displayName, secondsSinceLastActivity);
        }

        public static UserProfile FromFacebook(long id, string username, string facebookId, string facebookName,
            bool showfacebookPicture, bool showFacebookName)
        {
            return new UserProfile(id, username, facebookId: facebookId, facebookName: facebookName,
                showfacebookPicture: showfacebookPicture, showfacebookName: showFacebookName);
        }

        public static UserProfile FromFacebook(long id, string username, long secondsSinceLastActivity, string facebookId,
            string facebookName, bool showfacebookPicture, bool showFacebookName)
        {
            return new UserProfile(id, username, secondsSinceLastActivity, facebookId, facebookName, showfacebookPicture,
                showFacebookName);
        }

        private long GetSecondsSinceLastActivity(long secondsSinceLastActivity)
        {
            // Zero or negative input is treated as unknown and mapped to long.MaxValue, so such a
            // profile is never online.
            return secondsSinceLastActivity <= 0 ? long.MaxValue : secondsSinceLastActivity;
        }

        public UserProfile SetDaysSinceJoin(int daysSinceJoin)
        {
            this.daysSinceJoin = daysSinceJoin.ToMaybe().OrElse(DefaultDaysSinceJoin);
            return this;
        }

        public bool IsOnline()
        {
            return SecondsSinceLastActivity < (MaxMinutesToConsiderOnline * 60);
        }

        public UserProfile SetJoinDate(string joinDate)
        {
            this.joinDate = joinDate;
            return this;
        }
    }
}
