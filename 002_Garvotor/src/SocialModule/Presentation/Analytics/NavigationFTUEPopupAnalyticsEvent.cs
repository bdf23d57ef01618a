/*
 * Builds the "nav_pop_up_benefits" analytics event with a "type" property that FromIn sets to "in"
 * and FromOut to "out". Both go through one private helper that returns a new instance on each
 * call.
 */
namespace SocialModule.Presentation.Analytics {
	public class NavigationFTUEPopupAnalyticsEvent : SocialModuleAnalyticsEvent {

		const string EventName = "nav_pop_up_benefits";

		const string PropertyType = "type";
		const string In = "in";
		const string Out = "out";

		public NavigationFTUEPopupAnalyticsEvent() {}

		public static NavigationFTUEPopupAnalyticsEvent FromIn() {
			return From(In);
		}

		public static NavigationFTUEPopupAnalyticsEvent FromOut() {
			return From(Out);
		}

		private static NavigationFTUEPopupAnalyticsEvent From(string value) {
			var navigationFTUEPopupAnalyticsEvent = new NavigationFTUEPopupAnalyticsEvent {
				Name = EventName
			};

			navigationFTUEPopupAnalyticsEvent.AddProperty(PropertyType, value);

			return navigationFTUEPopupAnalyticsEvent;
		}
	}
}
