/*
 * Maps the local clan to its emblem sprite by passing the clan's emblem resource id to
 * EmblemSpriteService.GetSprite.
 */
using Almenix.Core.Actions.Clans;
using Almenix.Presentation.Services;
using UniRx;
using UnityEngine;

namespace Almenix.Presentation.Clans.Actions
{
    public class GetClanEmblemSprite
    {
        private readonly GetLocalClan getLocalClan;

        public GetClanEmblemSprite(GetLocalClan getLocalClan)
        {
            this.getLocalClan = getLocalClan;
        }

        public IObservable<Sprite> Execute()
        {
            // If the clan stream completes without emitting, DefaultIfEmpty supplies the default
            // of the resource id type, so GetSprite is still called once with that default.
            return getLocalClan
                .Execute()
                .Select(clan => clan.Emblem.ResourceId)
                .DefaultIfEmpty()
                .Select(EmblemSpriteService.GetSprite);
        }
    }
}
