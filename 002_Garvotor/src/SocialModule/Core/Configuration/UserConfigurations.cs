/*
 * Keeps the logged user's location in a static, freely settable property.
 */
using SocialModule.Core.Infraestructure.Utils;

namespace SocialModule.Core.Configuration {

    public class UserConfigurations {
        public UserConfigurations() {}

        public static LocationInfo LoggedUserLocation { get; set; }
    }
}
