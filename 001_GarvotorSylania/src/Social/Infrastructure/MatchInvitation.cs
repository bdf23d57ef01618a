/*
 * Holds the long target of a match invitation, set only by the constructor.
 */
namespace Garvotor.Sylania.Social.Infrastructure
{
    public class MatchInvitation
    {
        public long Target { get; private set; }

        public MatchInvitation(long target)
        {
            Target = target;
        }
    }
}
