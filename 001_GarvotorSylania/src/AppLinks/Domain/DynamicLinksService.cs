using System;
using UniRx;

namespace Garvotor.Sylania.AppLinks.Domain
{
    /// <summary>
    /// The links that open the game: each kind of link raises its event, and a friend invitation
    /// link can be made for the player.
    /// </summary>
    public interface DynamicLinksService
    {
        event Action<long> OnFriendInvitationOpened;
        event Action<string> OnDeeplinkToScreen;
        event Action<string> OnDeeplinkToProduct;

        IObservable<Uri> GetFriendInviteLink();
    }
}
