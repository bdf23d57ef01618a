/*
 * Asks the server to grant a video reward. The referral enum is mapped to its wire name and posted
 * in an AddRewardRequest to the user's reward endpoint. The response body is deserialised into
 * RewardResponse and turned into a Reward built from the reward map and the applied flag. Session
 * errors pass through RethrowInvalidSession.
 */
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.VideoReward.Core.Domain;
using Garvotor.Sylania.VideoReward.Infrastructure.Request;
using Garvotor.Sylania.VideoReward.Infrastructure.Response;
using UniRx;
using Garvotor.Sylania.Authentication.Core.Infrastructure;
using System;
using Garvotor.Sylania;
using Garvotor.Collections;

namespace Garvotor.Sylania.VideoReward.Infrastructure
{
    public class HttpVideoRewardGateway : RewardGateway
    {
        private readonly UrlResolver urlResolver;
        private readonly HttpGateway httpGateway;

        public HttpVideoRewardGateway(UrlResolver urlResolver, HttpGateway httpGateway)
        {
            this.urlResolver = urlResolver;
            this.httpGateway = httpGateway;
        }

        public IObservable<Reward> AddReward(RewardReferral rewardReferral)
        {
            // "/reward" is appended as plain text, so a base URL ending in a slash would produce
            // "//reward".
            var url = urlResolver.UserBaseUrl() + "/reward";
            // MapTo runs while the request is built, so an unsupported referral throws from
            // AddReward itself rather than through the returned observable.
            var request = new AddRewardRequest
            {
                referral = MapTo(rewardReferral)
            };
            return httpGateway.Post(url, request)
                .Select(response => RewardResponse.Deserialize(response.Body))
                .Select(response => new Reward(response.rewards.ToMap(), response.applied))
                .RethrowInvalidSession();
        }

        private string MapTo(RewardReferral rewardReferral)
        {
            switch (rewardReferral)
            {
                case RewardReferral.ClassicModeBoardVideo:
                    return "board_video";
                case RewardReferral.OutOfLivesVideo:
                    return "out_of_lives";
                // Any referral other than the two listed throws.
                default:
                    throw new Exception("Invalid Reward Referral!");
            }

        }
    }
}
