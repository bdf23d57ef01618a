/*
 * Asynchronous Facebook access: a login that yields a FacebookLoginResult, and a profile picture
 * fetched as a Unity Texture by Facebook id.
 */
using Garvotor.Sylania.Authentication.Core.Infrastructure;
using UniRx;
using UnityEngine;

namespace Garvotor.Sylania.Authentication.Core.Domain
{
    public interface FacebookGateway
    {
        IObservable<FacebookLoginResult> LogIn();

        IObservable<Texture> GetProfilePicture(string facebookId);
    }
}
