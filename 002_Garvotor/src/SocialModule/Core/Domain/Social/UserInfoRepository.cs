using Functional.Maybe;

namespace SocialModule.Core.Domain.Social
{
    /// <summary>
    /// The id of the last user connected to the social module, kept between sessions.
    /// </summary>
    public interface UserInfoRepository
    {
        Maybe<string> GetUserId();
        void SaveUserId(string userId);
    }
}
