/*
 * The social module screens whose views are counted: only clan search.
 */
namespace SocialModule.Presentation.UX
{
    public enum UxScreen
    {
        SearchClanScreen
    }
}
