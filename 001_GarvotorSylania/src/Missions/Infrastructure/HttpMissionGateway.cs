/*
 * Builds the HTTP calls for a user's missions from the user base URL plus "/missions/v2/" and
 * turns the replies into domain values. Reading progress maps a 204 reply to an absent result and
 * parses the JSON body for any other reply. Starting, dismissing and collecting a mission are
 * POSTs whose reply body is dropped, leaving only completion or error. Every call passes through
 * RethrowInvalidSession.
 */
using Garvotor.Sylania.Missions.Core;
using Garvotor.Sylania.Missions.Infrastructure.Response;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Service;
using Garvotor.HTTP;
using Functional.Maybe;
using UniRx;
using Garvotor.Sylania.Authentication.Core.Infrastructure;

namespace Garvotor.Sylania.Missions.Infrastructure
{
    public class HttpMissionGateway : MissionsGateway
    {
        private readonly UrlResolver resolver;
        private readonly HttpGateway httpGateway;
        private readonly FeatureChecker featureChecker;

        /// <summary>
        /// The resolver and HTTP gateway stay unset, so none of the request methods can run on an
        /// instance built this way.
        /// </summary>
        protected HttpMissionGateway()
        {
        }

        public HttpMissionGateway(UrlResolver resolver, HttpGateway httpGateway, FeatureChecker featureChecker)
        {
            this.resolver = resolver;
            this.httpGateway = httpGateway;
            this.featureChecker = featureChecker;
        }

        public IObservable<Maybe<MissionProgress>> RetrieveProgress()
        {
            var url = resolver.UserBaseUrl() + MissionPath() + "progress";

            // A 204 yields Nothing without reading the body. Any other code is deserialized, and
            // the conversion can still give Nothing if a task type is unrecognised.
            return httpGateway.Get(url)
                .SelectMany(response => response.ResponseCode == 204
                    ? Observable.Return(Maybe<MissionProgress>.Nothing)
                    : Observable.Return(response)
                        .Select(r => MissionProgressResponse.Deserialize(r.Body))
                        .Select(missionProgressResponse => missionProgressResponse.ToMissionsProgress()))
                .RethrowInvalidSession();
        }

        public IObservable<Unit> StartMission(long missionId)
        {
            var url = resolver.UserBaseUrl() + MissionPath() + missionId;

            return httpGateway.Post(url).AsUnitObservable().RethrowInvalidSession();
        }

        public IObservable<Unit> LoseMission(long missionId)
        {
            // For mission 42 this gives base + "/missions/v2/42/dismiss". Start posts to ".../42"
            // and collect posts to ".../42/collect".
            var url = resolver.UserBaseUrl() + MissionPath() + missionId + "/dismiss";

            return httpGateway.Post(url).AsUnitObservable().RethrowInvalidSession();
        }

        public IObservable<Unit> ClaimReward(long missionId)
        {
            var url = resolver.UserBaseUrl() + MissionPath() + missionId + "/collect";

            return httpGateway.Post(url).AsUnitObservable().RethrowInvalidSession();
        }

        private string MissionPath()
        {
            return "/missions/v2/";
        }
    }
}
