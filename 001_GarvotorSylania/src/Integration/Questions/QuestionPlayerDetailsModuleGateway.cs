using Functional.Maybe;
using Garvotor.Sylania.Authentication.Core;
using Garvotor.Sylania.QuestionWarehouse.Shared;

namespace Garvotor.Sylania.Integration.Questions
{
    /// <summary>
    /// The question warehouse keeps its stock per player: the id comes from the signed-in
    /// player's details.
    /// </summary>
    public class QuestionPlayerDetailsModuleGateway : QuestionPlayerDetailsGateway
    {
        private readonly PlayerDetails playerDetails;

        public QuestionPlayerDetailsModuleGateway(PlayerDetails playerDetails)
        {
            this.playerDetails = playerDetails;
        }

        public Maybe<long> GetId()
        {
            return playerDetails.GetId();
        }
    }
}
