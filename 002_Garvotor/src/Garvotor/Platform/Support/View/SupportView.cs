/*
 * Opens the support board or its contact form in a web modal, with the user's details and the
 * current device's details added to the URL. The constructor builds both URLs right away.
 * BuildUrlWith reads locale, platform, model, OS version, connection type and carrier from
 * DeviceInformation, then passes them with the caller's values to one of the two SupportUtils
 * builders through the UrlBuilder delegate. The instance Open methods only hand a ready-made URL
 * to the modal, so the device details reflect the moment the object was built, not the moment it
 * is opened.
 */
using Garvotor.Platform.DeviceInfo;
using Garvotor.Platform.Support.Util;
using Garvotor.Platform.WebModal;

namespace Garvotor.Platform.Support.View {
    public class SupportView {
        /// <summary>
        /// Created per instance, so every SupportView opens through its own modal object, including
        /// the short-lived ones made by the static helpers.
        /// </summary>
        private IWebModal _modal = new UnityWebModal();
        private string _supportUrl;
        private string _contactFormUrl;

        /// <summary>
        /// Both URLs are built here even if only one is ever opened, and each build reads
        /// DeviceInformation separately. The appVersion argument is what ends up in the
        /// game_version query parameter.
        /// </summary>
        public SupportView(string boardBaseURL,
                           string application,
                           string appVersion,
                           string userId,
                           string username,
                           string userEmail) {
            _supportUrl = BuildSupportUrl(boardBaseURL, application, appVersion, userId, username, userEmail);
            _contactFormUrl = BuildContactFormUrl(boardBaseURL, application, appVersion, userId, username, userEmail);
        }

        /// <summary>
        /// Builds a temporary instance and opens the support URL. The instance isn't kept, so each
        /// call rebuilds both URLs and reads the device details again.
        /// </summary>
        public static void Open(string boardBaseURL,
                                string application,
                                string appVersion,
                                string userId,
                                string username,
                                string userEmail) {
            new SupportView(boardBaseURL,
                            application,
                            appVersion,
                            userId,
                            username,
                            userEmail)
            .Open();
        }

        public static void OpenContactForm(string boardBaseURL,
                                           string application,
                                           string appVersion,
                                           string userId,
                                           string username,
                                           string userEmail) {
            new SupportView(boardBaseURL,
                            application,
                            appVersion,
                            userId,
                            username,
                            userEmail)
            .OpenContactForm();
        }

        public void Open() {
            _modal.OpenWithURL(_supportUrl);
        }

        public void OpenContactForm() {
            _modal.OpenWithURL(_contactFormUrl);
        }

        /// <summary>
        /// SupportUtils.BuildSupportUrl's parameter list matches UrlBuilder exactly, so the method
        /// group converts to the delegate without a wrapper.
        /// </summary>
        private string BuildSupportUrl(string boardBaseURL,
                                       string application,
                                       string appVersion,
                                       string userId,
                                       string username,
                                       string userEmail) {
            return BuildUrlWith(boardBaseURL,
                                application,
                                appVersion,
                                userId,
                                username,
                                userEmail,
                                SupportUtils.BuildSupportUrl);
        }

        /// <summary>
        /// Works like BuildSupportUrl but selects the contact form builder, which adds the form
        /// path to the board base.
        /// </summary>
        private string BuildContactFormUrl(string boardBaseURL,
                                           string application,
                                           string appVersion,
                                           string userId,
                                           string username,
                                           string userEmail) {
            return BuildUrlWith(boardBaseURL,
                                application,
                                appVersion,
                                userId,
                                username,
                                userEmail,
                                SupportUtils.BuildContactFormUrl);
        }

        /// <summary>
        /// Fills in the six device values and passes all twelve arguments in the order the delegate
        /// declares. Every parameter is a string, so swapping two of them would still compile but
        /// put a value under the wrong query key.
        /// </summary>
        private string BuildUrlWith(string boardBaseURL,
                                    string application,
                                    string gameVersion,
                                    string userId,
                                    string userName,
                                    string userEmail,
                                    UrlBuilder builder) {

            var userLanguage = DeviceInformation.Locale;
            var userPlatform = DeviceInformation.Platform;
            var userDevice = DeviceInformation.DeviceModel;
            var userOsVersion = DeviceInformation.OsVersion;
            var userConnectionType = DeviceInformation.ConnectionType;
            var userCarrier = DeviceInformation.Carrier;

            return builder(boardBaseURL,
                           application,
                           gameVersion,
                           userId,
                           userName,
                           userEmail,
                           userLanguage,
                           userPlatform,
                           userDevice,
                           userOsVersion,
                           userConnectionType,
                           userCarrier);
        }

        /// <summary>
        /// Signature shared by both public SupportUtils builders. It lets BuildUrlWith gather
        /// device details for either URL without knowing which one it is making.
        /// </summary>
        private delegate string UrlBuilder(string boardBaseURL,
                                           string application,
                                           string gameVersion,
                                           string userId,
                                           string userName,
                                           string userEmail,
                                           string userLanguage,
                                           string userPlatform,
                                           string userDevice,
                                           string userOsVersion,
                                           string userConnectionType,
                                           string userCarrier);
    }
}
