/*
 * Drives CreatorInvitationPresenter through one invitation to player 2, using doubles for the
 * gateway, toast, loaders and translator. The gateway records whom it invites and answers
 * GetInvitation with whatever state the test has set in Answer. After two frames the popup should
 * be up with the guest's name and no toast. Once Answer becomes REJECTED and six seconds of frames
 * run, one rejection toast should show and the popup should be hidden.
 */
using System;
using System.Collections.Generic;
using Functional.Maybe;
using Garvotor.Sylania.BattleMode.Core.Domain;
using Garvotor.Sylania.Invitations.Core.Actions;
using Garvotor.Sylania.Invitations.Core.Domain;
using Garvotor.Sylania.Invitations.Infrastructure;
using Garvotor.Sylania.Invitations.Presentation;
using Garvotor.Sylania.Invitations.UnityDelivery;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Shared.Presentation.Toast;
using Garvotor.Collections;
using Garvotor.Translation;
using TMPro;
using UniRx;
using UnityEngine;
using Xunit;

namespace Tests.Accounts
{
    public class CreatorInvitationTests
    {
        [Fact]
        public void TheCreatorSeesTheInvitationWaitThenAToastWhenTheGuestRejectsIt()
        {
            FrameLoop.Reset();
            var gateway = new AnsweringGateway();
            var repository = new InvitationRepository();
            var errors = new Subject<Exception>();
            var metrics = new Metrics("key", new LoggedPlayer(1, "creator"));
            var toast = new RecordingMessage();
            // The popup view is created from its prefab on the first Get, and each later Get
            // returns that same instance.
            var popup = new LazyInit<UnityInvitationPopUpView>(prefab => UnityEngine.Object.Instantiate(prefab));
            var presenter = new CreatorInvitationPresenter(popup,
                new WaitForCurrentInvitationResult(repository, gateway, errors, Scheduler.MainThread, 5),
                new CancelInvitation(gateway, repository, metrics, errors), new ToastPresenter(toast),
                new KeyTranslator(), new NoLoader(), new NoLoader(),
                new StartInvitation(gateway, repository, errors, metrics), new FindActiveInvitation(gateway, repository),
                null, null, metrics);

            presenter.Present(2, InvitationReferral.Clan);
            FrameLoop.RunFrames(2);
            // Captured while the invitation is still pending, before the rejection changes the
            // view.
            var shown = popup.Get().gameObject.activeSelf;
            var guestName = popup.Get().GetComponentInChildren<TextMeshProUGUI>(true).text;
            Assert.Empty(toast.Shown);
            // From here on GetInvitation reports the invitation as rejected.
            gateway.Answer = InvitationState.REJECTED;
            // Six seconds of frames give the wait action time to read the rejected state through
            // GetInvitation.
            FrameLoop.RunSeconds(6);

            Assert.True(shown);
            // The shown name may carry a leading '@', so it is trimmed before it is compared.
            Assert.Equal("guest", guestName.TrimStart('@'));
            Assert.Equal(new long[] { 2 }, gateway.Invited);
            // KeyTranslator returns keys unchanged, so the toast text is the translation key
            // itself.
            Assert.Equal("TID_friendly_duel_rejected", Assert.Single(toast.Shown));
            Assert.False(popup.Get().gameObject.activeSelf);
        }

        private class AnsweringGateway : InvitationGateway
        {
            public readonly List<long> Invited = new List<long>();
            public InvitationState Answer = InvitationState.PENDING;

            /// <summary>
            /// Builds invitation 42 from creator 1 to guest 2 in the given state; the fifth
            /// argument is true only for PENDING.
            /// </summary>
            private Invitation With(InvitationState state) => new Invitation(42,
                new InvitationPlayer(UserProfile.NotFromFacebook(1, "creator")),
                new InvitationPlayer(UserProfile.NotFromFacebook(2, "guest")),
                state, state == InvitationState.PENDING, InvitationType.FRIENDLY_TEAM_DUEL);

            public global::UniRx.IObservable<Maybe<Invitation>> StartInvitation(long guestId)
            {
                Invited.Add(guestId);
                return Observable.Return(With(InvitationState.PENDING).ToMaybe());
            }

            /// <summary>
            /// Reports no active invitation, so the presenter starts from none.
            /// </summary>
            public global::UniRx.IObservable<Maybe<Invitation>> FindActiveInvitation() => Observable.Return(Maybe<Invitation>.Nothing);
            public global::UniRx.IObservable<Maybe<Invitation>> GetInvitation(long invitationId) => Observable.Return(With(Answer).ToMaybe());
            public global::UniRx.IObservable<bool> CancelInvitation(long id) => Observable.Return(true);
            /// <summary>
            /// Accepting and rejecting belong to the guest's side; here both throw
            /// NotSupportedException if reached.
            /// </summary>
            public global::UniRx.IObservable<Unit> AcceptInvitation(long id, Action onSuccess, Action<AcceptError> onError) => throw new NotSupportedException();
            public global::UniRx.IObservable<Unit> RejectInvitation(long id) => throw new NotSupportedException();
        }

        /// <summary>
        /// Keeps each toast text in order, so the test can check that exactly one was shown.
        /// </summary>
        private class RecordingMessage : SylaniaMessage
        {
            public readonly List<string> Shown = new List<string>();

            public global::UniRx.IObservable<Unit> Show(string message)
            {
                Shown.Add(message);
                return Observable.ReturnUnit();
            }
        }

        /// <summary>
        /// Passes each observable through unchanged and shows nothing while loading.
        /// </summary>
        private class NoLoader : LoaderView
        {
            public global::UniRx.IObservable<T> SetupObservable<T>(global::UniRx.IObservable<T> source) => source;
            public void Begin() { }
            public void End() { }
        }

        private sealed class KeyTranslator : Translator
        {
            /// <summary>
            /// Starts with an empty handler, so raising the event needs no null check.
            /// </summary>
            public event Action<string> OnKeyNotFound = key => { };
            public string Translate(string key) { return key; }
            public string TranslateByPosition(string key, params object[] replacements) { return key; }
            public string TranslateByName(string key, Map<string, object> replacements) { return key; }
            public string TranslateByName(string key, MixedParams mixedParams) { return key; }
            public string TranslateSingularOrPlural(string key, int value) { return key; }
        }
    }
}
