/*
 * Holds a campaign and segment pair; ToString joins them with an underscore, so campaign "a" and
 * segment "b" give "a_b".
 */
namespace Garvotor.Sylania.ABTesting.Core.Actions.Messages
{
    public class AssignedCampaign
    {
        public readonly string Campaign;
        public readonly string Segment;

        public AssignedCampaign(string campaign, string segment)
        {
            Campaign = campaign;
            Segment = segment;
        }

        public override string ToString()
        {
            return Campaign + "_" + Segment;
        }
    }
}
