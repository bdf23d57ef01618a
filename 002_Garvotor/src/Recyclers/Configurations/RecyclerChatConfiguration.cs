/*
 * Holds the settings of a recycled chat list, set once through the constructor; only
 * IsConversationGroup and UserNameColors can be reassigned later.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Recyclers.Configurations
{
    public class RecyclerChatConfiguration
    {
        public RecyclerChatConfiguration(float distanceToRecalcVisibility, int nearToTop, int farFromBottom, int tilesLimit, int evalTilesLimit, 
            bool isConversationGroup, List<Color> userNameColors, int userNameLength)
        {
            DistanceToRecalcVisibility = distanceToRecalcVisibility;
            NearToTop = nearToTop;
            FarFromBottom = farFromBottom;
            TilesLimit = tilesLimit;
            EvalTilesLimit = evalTilesLimit;
            IsConversationGroup = isConversationGroup;
            UserNameColors = userNameColors;
            UserNameLength = userNameLength;
        }
        
        public float DistanceToRecalcVisibility { get; private set; }
        public int NearToTop { get; private set; }
        public int FarFromBottom { get; private set; }
        public int TilesLimit { get; private set; }
        public int EvalTilesLimit { get; private set; }
        public bool IsConversationGroup { get; set; }
        /// <summary>
        /// GetUserColor picks entries by index modulo Count, so this list must not be empty.
        /// </summary>
        public List<Color> UserNameColors { get; set; }
        /// <summary>
        /// EventSeparator shortens contact names to this length with Ellipsis.
        /// </summary>
        public int UserNameLength { get; private set; }
    }
}
