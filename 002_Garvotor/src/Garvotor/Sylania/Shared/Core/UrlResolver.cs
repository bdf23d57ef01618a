/*
 * Builds service URLs: a base URL, user and game bases, and versioned game bases with overloads
 * that take a game id.
 */
using System;

namespace Garvotor.Sylania.Shared.Core
{
    public interface UrlResolver
    {
		String BaseUrl {get;}
		string UserBaseUrl();
		string GameBaseUrl();
		string GameBaseUrl(long gameId);
        string GameV3BaseUrl();
        string GameV4BaseUrl();
        string GameV3BaseUrl(long gameId);
        string GameV4BaseUrl(long gameId);
	}
}
