/*
 * Forwards each lifecycle step of a view to its registered widgets, in registration order, and
 * only then runs the base step.
 */
using System.Collections.Generic;
using ViewNavigator.Infrastructure.Behaviours;

namespace UsersRanking.Commons {
    public class CompositeUnityView : UnityView {
        private List<WidgetView> widgets = new List<WidgetView>();

        public override void DoLoad() {

            widgets.ForEach(widget => widget.DidLoad());

            base.DoLoad();
        }

        public override void DoAppear() {

            widgets.ForEach(widget => widget.DidAppear());

            base.DoAppear();
        }

        public override void DoDisappear() {

            widgets.ForEach(widget => widget.WillDisappear());

            base.DoDisappear();
        }

        public override void DoUnload() {

            widgets.ForEach(widget => widget.DidUnload());

            base.DoUnload();
        }

        /// <summary>
        /// A widget receives only the steps that run after it is registered; earlier steps are not
        /// replayed for it.
        /// </summary>
        protected void RegisterWidget(WidgetView widget) {
            widgets.Add(widget);
        }
    }
}
