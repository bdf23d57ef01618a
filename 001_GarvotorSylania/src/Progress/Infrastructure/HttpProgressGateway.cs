/*
 * Reads the progress with a GET and advances it with a POST to the stage path; both replies are
 * parsed the same way. Parsing builds a UserProgress and also replaces the stored stage rewards
 * whenever the reply carries them. RetrieveStages returns that list until the next reply, and an
 * empty one before any.
 */
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.AppSettings.Core.Domain;
using Garvotor.Sylania.AppSettings.Core.Infrastructure.Response;
using Garvotor.Sylania.Authentication.Core.Infrastructure;
using Garvotor.Sylania.Progress.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Service;
using Functional.Maybe;
using Newtonsoft.Json;
using UniRx;

namespace Garvotor.Sylania.Progress.Infrastructure
{
    /// <summary>
    /// The player's progress from the game's API: read it, or advance to the next stage. Each reply
    /// also lists the stages with their rewards, which RetrieveStages gives until the next reply.
    /// </summary>
    public class HttpProgressGateway : ProgressGateway
    {
        private readonly UrlResolver urlResolver;
        private readonly HttpGateway httpGateway;
        private List<StageConfig> stages = new List<StageConfig>();

        public HttpProgressGateway(UrlResolver urlResolver, HttpGateway httpGateway, FeatureChecker featureChecker)
        {
            this.urlResolver = urlResolver;
            this.httpGateway = httpGateway;
        }

        public IObservable<UserProgress> RetrieveProgress()
        {
            return httpGateway.Get(ProgressUrl())
                .Select(response => ToUserProgress(response.Body))
                .RethrowInvalidSession();
        }

        public IObservable<UserProgress> AdvanceStage()
        {
            // The advance endpoint is the progress URL plus "/stage", giving the user base URL
            // followed by "/v1/progress/stage".
            return httpGateway.Post(ProgressUrl() + "/stage")
                .Select(response => ToUserProgress(response.Body))
                .RethrowInvalidSession();
        }

        public List<StageConfig> RetrieveStages()
        {
            return stages;
        }

        private string ProgressUrl()
        {
            return urlResolver.UserBaseUrl() + "/v1/progress";
        }

        private UserProgress ToUserProgress(string body)
        {
            var response = JsonConvert.DeserializeObject<ProgressResponse>(body);
            // A reply without stages keeps the list from an earlier reply rather than clearing it.
            if (response.Stages != null)
            {
                stages = response.Stages.Select(stage =>
                    new StageConfig(stage.number,
                        stage.rewards.Select(reward => new RewardItemConfig(reward.type, reward.quantity)).ToList()))
                    .ToList();
            }
            // A missing stage becomes an empty Maybe, so the progress reads as no longer in
            // progress. Otherwise each level's points are keyed by level number, and Stage copies
            // them into a sorted dictionary. A repeated level number makes ToDictionary throw.
            var stageInProgress = response.Stage.ToMaybe().Select(stage =>
                new Stage(stage.Number, stage.Levels.ToDictionary(level => level.Level, level => level.Points)));
            return new UserProgress(response.Level, response.Points, stageInProgress);
        }

        private class ProgressResponse
        {
            [JsonProperty("level")] public int Level;
            [JsonProperty("points")] public int Points;
            /// <summary>Absent once every stage is done.</summary>
            [JsonProperty("stage")] public StageResponse Stage;
            [JsonProperty("stages")] public List<StageRewardsResponse> Stages;
        }

        private class StageResponse
        {
            [JsonProperty("number")] public int Number;
            [JsonProperty("levels")] public List<LevelPointsResponse> Levels;
        }

        private class LevelPointsResponse
        {
            [JsonProperty("level")] public int Level;
            [JsonProperty("points")] public int Points;
        }
    }
}
