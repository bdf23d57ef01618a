/*
 * Routes tutorial events to the view. The constructor subscribes HandleEvent to the publisher and
 * ShouldShowStep to guess's TutorialEnabled. Each published event is first given the metrics and
 * tutorial service, then shown only when the event, the step's availability and the enabled flag
 * all agree.
 */
using Garvotor.Sylania.ClassicMode.Core.Actions;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Shared.Presentation;
using Garvotor.Sylania.Tutorial.Domain;
using Garvotor.Sylania.Tutorial.Presentation.Events;
using System;
using UniRx;
using Unit = UniRx.Unit;

namespace Garvotor.Sylania.Tutorial.Presentation
{
    public class TutorialPresenter : Hideable
    {
        private readonly TutorialView view;
        private readonly TutorialService tutorialService;
        private readonly Metrics metrics;

        public TutorialPresenter(TutorialView view, Guess guess, TutorialService tutorialService, TutorialEventPublisher tutorialEventPublisher, Metrics metrics)
        {
            this.view = view;
            this.tutorialService = tutorialService;
            this.metrics = metrics;
            guess.TutorialEnabled += ShouldShowStep;
            tutorialEventPublisher.PublishEvent += HandleEvent;
        }

        internal virtual UniRx.IObservable<bool> HandleEvent(TutorialEvent tutorialEvent)
        {
            // Setup runs before the visibility check, so every published event is set up,
            // including those that are then not shown.
            tutorialEvent.Setup(metrics, tutorialService);
            // Each value emitted by Execute becomes true, while a step that is not shown yields a
            // single false.
            return ShouldShowStep(tutorialEvent) ? tutorialEvent.Execute(view).Select(_ => true) : Observable.Return(false);
        }

        private bool ShouldShowStep(TutorialEvent tutorialEvent)
        {
            // The && chain stops at the first false, so the service is not asked about a step
            // whose event declines to execute.
            return tutorialEvent.ShouldExecute() && tutorialService.StepAvailable(tutorialEvent.Step) && tutorialService.TutorialEnabled();
        }

        public virtual void Hide()
        {
            view.HideOverlay();
        }

        public Type GetViewType()
        {
            return typeof(TutorialView);
        }
    }
}
