/*
 * Maps the challenge JSON into domain objects. Deserialize fills these response classes through
 * Newtonsoft field attributes, and ToChallenge turns each stage into a goal plus crown amount. It
 * then picks the completed or in-progress Challenge factory.
 */
using Garvotor.Sylania.StreaksMode.Core.Domain;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace Garvotor.Sylania.StreaksMode.Infrastructure
{
    public class ChallengeResponse
    {
        [JsonProperty("current_stage_index")]
        public int currentStage;

        [JsonProperty("completed", NullValueHandling = NullValueHandling.Ignore)]
        public bool completed;

        [JsonProperty("seconds_left")]
        public int remainingTime;

        [JsonProperty("stages")]
        public List<StageResponse> stages;

        public static ChallengeResponse Deserialize(string json)
        {
            return JsonConvert.DeserializeObject<ChallengeResponse>(json);
        }

        public Challenge ToChallenge()
        {
            // Stages are mapped before branching. A missing stages array leaves the field null and
            // Select throws ArgumentNullException, and a stage without rewards or crowns throws in
            // GetAmountOfCrowns.
            var mappedStages = stages.Select(stageResponse => stageResponse.ToStage()).ToList();
            // When completed is true, currentStage is ignored. A missing completed key leaves the
            // field false, which gives an in-progress challenge.
            if (completed)
            {
                return Challenge.CompletedChallenge(remainingTime, mappedStages);
            }
            else
            {
                return Challenge.InProgressChallenge(currentStage, remainingTime, mappedStages);
            }
        }
    }

    public class StageResponse
    {
        [JsonProperty("goal")]
        public int goal;

        [JsonProperty("rewards")]
        public RewardsResponse rewards;

        public Stage ToStage()
        {
            return new Stage(goal, rewards.GetAmountOfCrowns());
        }
    }

    public class RewardsResponse
    {
        [JsonProperty("crowns")]
        public AmountResponse crowns;

        public int GetAmountOfCrowns()
        {
            return crowns.amount;
        }
    }

    public class AmountResponse
    {
        [JsonProperty("amount")]
        public int amount;
    }
}
