/*
 * Loads every emblem except the default one and hands them to the picker view as a single list. It
 * also reports each chosen emblem on a shared analytics subject. The view calls OnStart once it is
 * ready and calls OnBadgeSelected on each choice.
 */
using System;
using Almenix.Core.Domain.Clans;
using Almenix.Core.Domain.Clans.Emblems;
using Almenix.Core.Domain.Clans.Events;
using Almenix.Presentation.Clans.Emblems;
using Almenix.Infrastructure.Factories;
using UniRx;

namespace Almenix.Presentation.Clans.Emblems
{
    public class SelectEmblemPresenter
    {
        private readonly EmblemService emblemService;
        private readonly SelectEmblemView view;
        private readonly Subject<AnalyticsEvent> analyticsSubject;

        public SelectEmblemPresenter(EmblemService emblemService, SelectEmblemView view,
            Subject<AnalyticsEvent> analyticsSubject)
        {
            this.emblemService = emblemService;
            this.view = view;
            this.analyticsSubject = analyticsSubject;
        }

        public void OnStart()
        {
            // UniRx ToList emits only when GetAll completes, so AddEmblems runs once with the
            // whole filtered list, not per emblem.
            emblemService.GetAll()
                .Where(emblem => !emblem.Id.Equals(Emblem.DefaultId))
                .ToList()
                .Subscribe(view.AddEmblems);
        }

        public void OnBadgeSelected(string selectedEmblem)
        {
            // Every selection is reported with the action "save", whether it came from the OK
            // button or from tapping an item.
            analyticsSubject.OnNext(NavigationPickBadgeAnalyticsEvent.Create(selectedEmblem, "save"));
        }
    }

    public static class SelectEmblemViewFactory
    {
        public static SelectEmblemPresenter ProvidePresenter(SelectEmblemView view)
        {
            // Wires the presenter to the emblem service and to the clan analytics subject, both
            // taken from ClanProvider.
            return new SelectEmblemPresenter(ClanProvider.ProvideEmblemService(), view,
                ClanProvider.ProvideClanAnalyticsEventSubject());
        }
    }
}
