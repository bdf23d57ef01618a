/*
 * Holds the last RemoteSettings put, in memory only; Get returns it as a Maybe that stays empty
 * until something is put.
 */
using Garvotor.Sylania.PlayerSettings.Core.Domain;
using Functional.Maybe;

namespace Garvotor.Sylania.PlayerSettings.Core
{
    public class RemoteSettingsCache
    {
        private RemoteSettings remoteSettings;

        public virtual void Put(RemoteSettings settings)
        {
            remoteSettings = settings;
        }

        public Maybe<RemoteSettings> Get()
        {
            return remoteSettings.ToMaybe();
        }
    }
}
