/*
 * Describes a social module with initialize and shutdown calls, a user location setter and popup
 * toggles, and exposes observables for contributor rewards, created match invitations and the
 * unread notification count.
 */
using Garvotor.Sylania.Social.Infrastructure;
using UniRx;

namespace Garvotor.Sylania.Social.Core
{
    public interface ISocialModule
    {
        void Initialize();

        void Shutdown();

        void SetUserLocation(string location);

        void EnablePopup();

        void DisablePopup();

        IObservable<Messages.ItemToClaim> OnRewardAsContributor();
        IObservable<MatchInvitation> OnMatchCreated();
        IObservable<int> ObserveUnreadNotificationsCount();
    }
}
