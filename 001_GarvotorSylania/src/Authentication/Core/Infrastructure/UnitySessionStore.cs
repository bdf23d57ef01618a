/*
 * Keeps one session string in PlayerPrefs under a single key. HasSession reports whether it was
 * ever saved, GetSession returns Unity's empty default when it is absent, and this class never
 * removes it.
 */
using UnityEngine;

namespace Garvotor.Sylania.Authentication.Core.Infrastructure
{
    public class UnitySessionStore : SessionStore
    {
        private const string Session = "session";

        public UnitySessionStore()
        {
        }

        public bool HasSession()
        {
            return PlayerPrefs.HasKey(Session);
        }

        public string GetSession()
        {
            return PlayerPrefs.GetString(Session);
        }

        public void SaveSession(string aSession)
        {
            PlayerPrefs.SetString(Session, aSession);
        }
    }
}
