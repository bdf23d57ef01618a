/*
 * Reads and writes debug-menu switches in PlayerPrefs under keys prefixed "debug/". Booleans are
 * stored as the ints 0 and 1, the fake experiment tag as JSON text, and the fake time-zone offset
 * as a plain string. The class holds no state of its own, so each getter reflects the latest
 * setter call.
 */
using Garvotor.Sylania.ABTesting.Core.Actions.Messages;
using Garvotor.Sylania.Shared.Core;
using Functional.Maybe;
using Newtonsoft.Json;
using UnityEngine;

namespace Garvotor.Sylania.DevelopmentTools.DebugMenu.Infrastructure
{
    public class DebugToggles
    {
        /// <summary>
        /// Booleans are stored as these two ints; a getter counts only 1 as true, so any other
        /// stored int reads as false.
        /// </summary>
        private const int False = 0;
        private const int True = 1;
        private const string StubbedSubscriptions = "debug/stubbedSubscriptions";
        private const string FakeTimeZoneOffsetKey = "debug/fakeTimeZoneOffset";
        private const string UseFakeTagKey = "debug/useFakeTag";
        private const string FakeTagKey = "debug/fakeTag";
        private const string CorrectAnswerKey = "debug/showCorrectAnswer";
        private const string HomeProgressAnimation = "debug/showHomeProgressAnimation";

        public bool UsingFakeTag()
        {
            return PlayerPrefs.GetInt(UseFakeTagKey, False) == True;
        }

        public void UseFakeTag(bool useFakeTag)
        {
            PlayerPrefs.SetInt(UseFakeTagKey, useFakeTag ? True : False);
        }

        /// <summary>
        /// Nothing when the key was never set, because of the null default. Otherwise the stored
        /// text is parsed as JSON, and Newtonsoft throws on text that is not valid JSON.
        /// </summary>
        public Maybe<ExperimentTag> GetFakeTag()
        {
            var maybeJson = PlayerPrefs.GetString(FakeTagKey, null).ToMaybe();
            return maybeJson.Select(JsonConvert.DeserializeObject<ExperimentTag>);
        }

        /// <summary>
        /// Stores the text as given; GetFakeTag parses it later, so it must be JSON for an
        /// ExperimentTag.
        /// </summary>
        public void SetFakeTag(string fakeTag)
        {
            PlayerPrefs.SetString(FakeTagKey, fakeTag);
        }

        public bool ShouldShowCorrectAnswer()
        {
            return PlayerPrefs.GetInt(CorrectAnswerKey, False) == True;
        }

        public void ToggleCorrectAnswer(bool show)
        {
            PlayerPrefs.SetInt(CorrectAnswerKey, show ? True : False);
        }
        
        public void ToggleHomeProgressAnimationComponent(bool show)
        {
            PlayerPrefs.SetInt(HomeProgressAnimation, show ? True : False);
        }

        public bool ShouldShowHomeProgressAnimation()
        {
            // Unlike the other switches, this one defaults to on when it was never stored.
            return PlayerPrefs.GetInt(HomeProgressAnimation, True) == True;
        }

        public void ToggleStubbedSubscriptions(bool show)
        {
            PlayerPrefs.SetInt(StubbedSubscriptions, show ? True : False);
        }

        /// <summary>
        /// Virtual, so a subclass may replace how this switch is read.
        /// </summary>
        public virtual bool ShouldUseStubbedSubscriptions()
        {
            return PlayerPrefs.GetInt(StubbedSubscriptions, False) == True;
        }

        public void SetFakeTimeZoneOffset(string selectedOffset)
        {
            PlayerPrefs.SetString(FakeTimeZoneOffsetKey, selectedOffset);
        }

        /// <summary>
        /// A stored empty string counts as no offset. The inner Maybe is flattened, so callers
        /// unwrap once.
        /// </summary>
        public Maybe<string> GetFakeTimeZoneOffset()
        {
            // PlayerPrefs.GetString returns an empty string for a missing key, so an offset that
            // was never set also yields Nothing.
            return PlayerPrefs.GetString(FakeTimeZoneOffsetKey).ToMaybe()
                .SelectMany(tz => tz.IsEmpty() ? Maybe<string>.Nothing : tz.ToMaybe());
        }
    }
}
