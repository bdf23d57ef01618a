/*
 * Talks to the missions HTTP endpoints, building every URL from the resolver's user base URL, the
 * /missions/v2/ prefix and a suffix. RetrieveProgress turns a GET response into an optional
 * MissionProgress. The three POST calls drop the response and signal completion as Unit. Each
 * result passes through RethrowInvalidSession before it reaches the caller.
 */
using Garvotor.Sylania.Authentication.Core.Infrastructure;
using UniRx;
using Garvotor.Sylania.Missions.Core;
using Garvotor.Sylania.Missions.Infrastructure.Response;
using Garvotor.Sylania.Shared.Core;
using Garvotor.HTTP;
using Functional.Maybe;

namespace Garvotor.Sylania.Missions.Infrastructure
{
    public class HttpMissionGateway : MissionsGateway
    {
        private readonly UrlResolver resolver;
        private readonly HttpGateway httpGateway;

        /// <summary>
        /// Leaves resolver and httpGateway null.
        /// </summary>
        protected HttpMissionGateway() { }

        public HttpMissionGateway(UrlResolver resolver, HttpGateway httpGateway)
        {
            this.resolver = resolver;
            this.httpGateway = httpGateway;
        }

        public IObservable<Maybe<MissionProgress>> RetrieveProgress()
        {
            var url = resolver.UserBaseUrl() + MissionPath() + "progress";
            var response = httpGateway.Get(url);

            // A 204 response yields Nothing. Any other code has its body deserialized and
            // converted, and an exception thrown there surfaces as OnError on the returned
            // observable.
            return response
                .SelectMany(httpResponse => httpResponse.ResponseCode == 204L
                    ? Observable.Return(Maybe<MissionProgress>.Nothing)
                    : Observable.Return(httpResponse)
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
            // For missionId 42 this is the user base URL followed by /missions/v2/42/dismiss.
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
