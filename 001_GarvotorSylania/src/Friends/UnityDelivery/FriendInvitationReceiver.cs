using System;

namespace Garvotor.Sylania.Friends.UnityDelivery
{
    /// <summary>
    /// Raises the id of the friend whose invitation link opened the game.
    /// </summary>
    public interface FriendInvitationReceiver
    {
        event Action<long> OnInvitationConfirm;
    }
}
