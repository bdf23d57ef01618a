/*
 * Carries the offset, page size and location of a users-ranking request, all as strings. GetType
 * names the message "getUsersRanking", and the ranking services use that name to tag the Request.
 */
using Almenix.Core.Infrastructure.WebSocket;

namespace SocialModule.Core.Infraestructure.Rankings.Players
{
    public class PlayerRankingRequestDto : MessageDto
    {
        public string from;
        public string size;
        public string location;

        public PlayerRankingRequestDto(string from, string size, string location)
        {
            this.from = from;
            this.size = size;
            this.location = location;
        }

        public override string GetType()
        {
            return "getUsersRanking";
        }
    }
}
