/*
 * Configured mediator: an id matched against providers' supported mediators, plus a platform-keyed
 * dictionary of app ids.
 */
using System.Collections.Generic;

namespace Garvotor.Ads.Framework
{
    public class Mediator
    {
        private const string AppIdKey = "Android";

        public Mediator(
            string id,
            Dictionary<string, string> appIds
        )
        {
            Id = id;
            AppIds = appIds;
        }

        public string Id
        {
            get;
            private set;
        }
        
        [Newtonsoft.Json.JsonProperty]
        private Dictionary<string, string> AppIds
        {
            get;
            set;
        }

        [Newtonsoft.Json.JsonIgnore]
        public string AppId
        {
            get
            {
                // Reads only the "Android" entry; a dictionary without that key makes this getter
                // throw KeyNotFoundException.
                return AppIds[AppIdKey];
            }
        }
    }
}
