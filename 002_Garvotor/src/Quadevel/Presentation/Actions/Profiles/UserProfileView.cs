namespace Quadevel.Presentation.Actions.Profiles
{
    /// <summary>
    /// The user whose profile was asked for from the chat.
    /// </summary>
    public class UserProfileView
    {
        public UserProfileView(string userId, string userName)
        {
            UserId = userId;
            UserName = userName;
        }

        public string UserId { get; private set; }

        public string UserName { get; private set; }
    }
}
