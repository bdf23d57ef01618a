/*
 * Hands out shared Unity-side services, creating most of them on first request and returning the
 * same instance afterwards. Each accessor checks its static field and builds the object only while
 * that field is still empty. SoundPlayer is built on the shared SoundEffectsEmmiter. The
 * home-progress and time-zone accessors also read debug toggles from InfrastructureFactory.
 */
using Garvotor.Sylania.Friends.Core.Domain;
using Garvotor.Sylania.Friends.Infrastructure;
using Garvotor.Sylania.Shared.Core.Factories;
using Garvotor.Sylania.Tutorial.Domain;
using Garvotor.Sylania.Tutorial;
using Garvotor.Sylania.PlayerSettings.Core.Actions;
using UnityEngine;
using System;
using Functional.Maybe;

namespace Garvotor.Sylania.Shared.UnityDelivery
{
    public static class UnityInfrastructureFactory
    {
        private static SoundEffectsEmmiter soundEffectsEmmiter;
        private static SoundPlayer soundPlayer;
        private static TutorialRepository tutorialRepository;

        private static AudioClip defaultButtonClickSound;

        private static FriendInvitationRepository friendInvitationRepository;

        private static RetrieveTimeZone retrieveTimeZone;

        private static HomeProgressAnimation homeProgressAnimation = new ShowHomeProgressAnimation();

        public static SoundEffectsEmmiter SoundEffectsEmmiter()
        {
            return soundEffectsEmmiter ?? (soundEffectsEmmiter = new SoundEffectsEmmiter());
        }

        public static SoundPlayer SoundPlayer()
        {
            return soundPlayer ?? (soundPlayer = new SoundPlayer(8, SoundEffectsEmmiter()));
        }

        public static AudioClip DefaultButtonClickSound()
        {
            // Uses Unity's object-to-bool conversion, which is false for a null or destroyed clip,
            // so a destroyed clip is loaded again from Resources.
            if (defaultButtonClickSound)
            {
                return defaultButtonClickSound;
            }
            var sound = Resources.Load<AudioClip>("Sounds/Button");
            defaultButtonClickSound = sound;
            return sound;
        }

        public static TutorialRepository TutorialRepository()
        {
            return tutorialRepository ?? (tutorialRepository = new UnityTutorialRepository());
        }

        public static FriendInvitationRepository UnityFriendInvitationRepository()
        {
            return friendInvitationRepository ?? (friendInvitationRepository = new UnityFriendInvitationRepository());
        }

        public static HomeProgressAnimation HomeProgressAnimation()
        {
            // Once the toggle turns this off, the field keeps the hiding variant; nothing here
            // puts the showing one back if the toggle later turns on.
            if (!InfrastructureFactory.DebugToggles().ShouldShowHomeProgressAnimation())
            {
                homeProgressAnimation = new HideHomeProgressAnimation();
            }
            return homeProgressAnimation;
        }

        public static RetrieveTimeZone UnityRetrieveTimeZone()
        {
            // The id and offset are computed on every call but used only when the first call
            // builds the retriever. The offset is passed as whole hours: a local offset of -03:30
            // has Hours -3, sent as "-3", and the minutes are dropped.
            string timeZoneId = TimeZoneInfo.Utc.Id;
            var currentOffset = DateTimeOffset.Now.Offset;

            // Wrapped in a Func so the fake offset is read from the debug toggles each time the
            // Func is invoked, not fixed when the retriever is built.
            Func<Maybe<string>> fakeOffsetProvider =
                () => InfrastructureFactory.DebugToggles().GetFakeTimeZoneOffset();

            return retrieveTimeZone ??
                   (retrieveTimeZone = new UnityRetrieveTimeZone(timeZoneId, currentOffset.Hours.ToString(),fakeOffsetProvider));
        }
    }
}
