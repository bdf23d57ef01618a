/*
 * Serves Facebook profile pictures through an in-memory cache keyed by Facebook id, and fetches
 * from the gateway on a miss.
 */
using Garvotor.Collections;
using Garvotor.Sylania.Authentication.Core.Domain;
using Functional.Maybe;
using UniRx;
using UnityEngine;

namespace Garvotor.Sylania.Shared.Infrastructure
{
    public class FacebookImageRepository
    {
        private readonly FacebookGateway facebookGateway;
        private readonly Map<string, Texture> texturesById = Map.Of<string, Texture>();

        public FacebookImageRepository(FacebookGateway facebookGateway)
        {
            this.facebookGateway = facebookGateway;
        }

        public IObservable<Texture> Get(string facebookId)
        {
            // On a hit, the cached texture is returned at once. On a miss, the gateway stream is
            // returned and stores each texture it emits. A failed fetch therefore caches nothing,
            // and the next call fetches again.
            return texturesById.Get(facebookId).Select(Observable.Return).OrElse(delegate
            {
                return facebookGateway.GetProfilePicture(facebookId).Do(delegate(Texture texture)
                {
                    CacheTexture(facebookId, texture);
                });
            });
        }

        private void CacheTexture(string facebookId, Texture texture)
        {
            texturesById[facebookId] = texture;
        }
    }
}
