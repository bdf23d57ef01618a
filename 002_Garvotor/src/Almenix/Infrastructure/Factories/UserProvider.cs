/*
 * Returns the one shared Subject<UserInfoDto>, created on first request and cached in Provider
 * under its type name.
 */
using Almenix.Presentation.Clans.Dto;
using UniRx;

namespace Almenix.Infrastructure.Factories
{
    public static class UserProvider
    {
        public static Subject<UserInfoDto> ProvideUserInfoEventSubject()
        {
            return Provider.GetOrInstanciate<Subject<UserInfoDto>>(() => new Subject<UserInfoDto>());
        }
    }
}
