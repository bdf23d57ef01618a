/*
 * Reads and writes debug settings in PlayerPrefs: whether a fake tag is used, the fake tag itself,
 * and whether the correct answer is shown. Flags are stored as 0 or 1 and read as false when the
 * key is unset.
 */
using Functional.Maybe;
using UnityEngine;

namespace Garvotor.Sylania.DevelopmentTools
{
    public static class DebugStorage
    {
        private const int False = 0;
        private const int True = 1;

        private const string UseFakeTagKey = "debug/useFakeTag";
        private const string FakeTagKey = "debug/fakeTag";
        
        private const string CorrectAnswerKey = "debug/showCorrectAnswer";

        public static bool UsingFakeTag()
        {
            // Only a stored 1 reads as true. Any other stored number reads as false.
            return PlayerPrefs.GetInt(UseFakeTagKey, False) == True;
        }

        public static void UseFakeTag(bool useFakeTag)
        {
            PlayerPrefs.SetInt(UseFakeTagKey, useFakeTag ? True : False);
        }

        public static Maybe<string> GetFakeTag()
        {
            // When the key is unset, the null default is returned, and ToMaybe turns it into an
            // empty Maybe.
            return PlayerPrefs.GetString(FakeTagKey, null).ToMaybe();
        }

        public static void SetFakeTag(string fakeTag)
        {
            PlayerPrefs.SetString(FakeTagKey, fakeTag);
        }

        public static bool ShouldShowCorrectAnswer()
        {
            return PlayerPrefs.GetInt(CorrectAnswerKey, False) == True;
        }

        public static void ToggleCorrectAnswer(bool show)
        {
            PlayerPrefs.SetInt(CorrectAnswerKey, show ? True : False);
        }
    }
}
