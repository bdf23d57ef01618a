/*
 * Turns the JSON body of a postulate-user reply into an ABTestingUser: the campaign and segment
 * become an ExperimentTag only when success holds, and otherwise the tag is Nothing.
 */
using System.ComponentModel;
using Garvotor.Sylania.ABTesting.Core.Actions.Messages;
using Functional.Maybe;
using Newtonsoft.Json;

namespace Garvotor.Sylania.ABTesting.Core.Infrastructure.Response
{
    public class PostulatedUserResponse
    {
        [JsonProperty("campaign")]
        public string Campaign;

        [JsonProperty("segment")]
        public string Segment;

        /// <summary>
        /// With Populate, a reply that omits "success" deserializes as true, so
        /// {"campaign":"c1","segment":"b"} yields a tag of c1 and b.
        /// </summary>
        [DefaultValue(true)]
        [JsonProperty("success", DefaultValueHandling = DefaultValueHandling.Populate)]
        public bool Success;

        public static ABTestingUser Deserialize(string json)
        {
            var model = JsonConvert.DeserializeObject<PostulatedUserResponse>(json);

            var experimentTag = Maybe<ExperimentTag>.Nothing;
            if (model.Success)
            {
                var campaign = model.Campaign.ToMaybe().OrElseDefault();
                var segment = model.Segment.ToMaybe().OrElseDefault();
                experimentTag = new ExperimentTag(campaign, segment).ToMaybe();
            }

            return new ABTestingUser(
                experimentTag,
                model.Success
            );
        }
    }
}
