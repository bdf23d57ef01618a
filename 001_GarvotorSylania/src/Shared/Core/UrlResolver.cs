/*
 * Supplies the base URLs for user and game endpoints. Its overloads build game URLs from a game id
 * for the V3 and V4 APIs.
 */
namespace Garvotor.Sylania.Shared.Core
{
    public interface UrlResolver
    {
        string BaseUrl { get; }
        string UserBaseUrl();
        string GameBaseUrl();
        string GameBaseUrl(long gameId);
        string GameV3BaseUrl();
        string GameV4BaseUrl();
        string GameV3BaseUrl(long gameId);
        string GameV4BaseUrl(long gameId);
    }
}
