namespace Garvotor.Sylania.ABTesting.Core.Actions.Messages
{
    /// <summary>
    /// The A/B test campaign and segment a player was assigned to.
    /// </summary>
    public class ExperimentTag
    {
        public readonly string Campaign;
        public readonly string Segment;

        public ExperimentTag(string campaign, string segment)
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
