/*
 * Reads the JSON "list" array into FriendResponse entries and converts each into a UserProfile. An
 * entry becomes a Facebook profile only when its FacebookId is present.
 */
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.Shared.Core;
using Newtonsoft.Json;

namespace Garvotor.Sylania.Friends.Infrastructure.Response
{
    public class FriendsResponse
    {
        [JsonProperty("list", NullValueHandling = NullValueHandling.Ignore)]
        public List<FriendResponse> Friends;

        public static FriendsResponse Deserialize(string json)
        {
            return JsonConvert.DeserializeObject<FriendsResponse>(json);
        }

        public IEnumerable<UserProfile> ToUserProfiles()
        {
            // A missing or null "list" yields an empty list instead of failing.
            if (Friends == null)
            {
                return new List<UserProfile>();
            }
            
            // The mapping is lazy and runs again each time the result is enumerated.
            return Friends.Select(
                friend => friend.FacebookId == null ? UserProfile.NotFromFacebook(friend.Id, friend.Username, friend.SecondsSinceLastActivity) : 
                        UserProfile.FromFacebook(friend.Id, friend.Username, friend.SecondsSinceLastActivity, friend.FacebookId, friend.FacebookName, friend.FacebookShowPicture, friend.FacebookShowName));
        }
        
    }
}
