/*
 * Keeps the members list on screen in step with clan data. It renders the initial model on load.
 * While visible, it listens for clan-update events, which reload the local clan and replace the
 * model. When the online-members feature toggle selects it, it also listens for connection status
 * changes, which mark each member online or offline. Subscriptions are made on appear and disposed
 * on disappear.
 */
using System;
using System.Collections.Generic;
using Almenix.Core.Actions.Clans;
using Almenix.Core.Domain.Clans;
using Almenix.Core.Domain.FeatureToggles;
using Almenix.Presentation.Clans.MyClan;
using Commons.Extensions;
using Functional.Maybe;
using UniRx;

namespace Almenix.Presentation.Clans.Members
{
    public class MembersPresenter
    {
        /// <summary>
        /// Holds only the subscriptions made in DidAppear; WillDisappear clears them.
        /// </summary>
        private readonly CompositeDisposable disposables;
        private readonly GetLocalClan getLocalClan;
        private readonly UniRx.IObservable<ClanEvent> clanEventObservable;
        private readonly UniRx.IObservable<MembersConnectionStatus> membersConnectionStatusObservable;
        private readonly FeatureToggle featureToggle;
        private readonly MembersView view;
        /// <summary>
        /// Replaced when the clan is reloaded and changed in place by connection status updates.
        /// </summary>
        private List<MemberViewModel> model;

        public MembersPresenter(MembersView view,
                                List<MemberViewModel> model,
                                UniRx.IObservable<ClanEvent> clanEventObservable,
                                UniRx.IObservable<MembersConnectionStatus> membersConnectionStatusObservable,
                                FeatureToggle featureToggle,
                                GetLocalClan getLocalClan)
        {
            this.view = view;
            this.model = model;
            this.clanEventObservable = clanEventObservable;
            this.membersConnectionStatusObservable = membersConnectionStatusObservable;
            this.featureToggle = featureToggle;
            this.getLocalClan = getLocalClan;
            disposables = new CompositeDisposable();
        }

        public void DidLoad()
        {
            view.UpdateView(model);
        }

        public void DidAppear()
        {
            RegisterLifeCycleSubscriptions(
                ListenUpdateClanEvents(),
                ListenOnlineMembers()
            );
        }

        public void WillDisappear()
        {
            // Clear disposes the subscriptions but keeps the composite usable, so the next
            // DidAppear can register again.
            disposables.Clear();
        }

        public void DidUnload()
        {
        }

        public void UpdateModel(List<MemberViewModel> model)
        {
            // The model is stored before the redraw, so later connection status updates apply to
            // the current list.
            this.model = model;
            view.UpdateView(model);
        }

        private void RegisterLifeCycleSubscriptions(params IDisposable[] disposable)
        {
            disposable.ForEach(disposables.Add);
        }

        private IDisposable ListenUpdateClanEvents()
        {
            // Events move to the main thread before the reload, and SelectMany starts a reload for
            // every update event and merges their results.
            return clanEventObservable
                   .Where(e => e.IsJustUpdatedClan())
                   .ObserveOnMainThread()
                   .SelectMany(_ => getLocalClan.Execute())
                   .Subscribe(clan =>
                   {
                       // The reloaded clan replaces the model with new view models.
                       UpdateModel(new ClanViewModel(clan).Members);
                   });
        }

        private IDisposable ListenOnlineMembers()
        {
            // When the toggle does not select the status subscription, an empty disposable keeps
            // registration uniform.
            return featureToggle.SelectOrElse("online-members",
                                                   () => membersConnectionStatusObservable.Subscribe(
                                                       OnMemberConnectionStatusEvent),
                                                   () => Disposable.Empty
            );
        }

        private void OnMemberConnectionStatusEvent(MembersConnectionStatus status)
        {
            foreach (var member in model)
            {
                // Each member's IsOnline is overwritten in place from the latest status, and the
                // same list is then redrawn as a whole.
                member.IsOnline = status.IsOnline(member.Id).ToMaybe();
            }

            UpdateModel(model);
        }
    }
}
