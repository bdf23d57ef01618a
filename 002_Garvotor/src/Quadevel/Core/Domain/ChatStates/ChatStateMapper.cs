/*
 * Turns a chat-state string into a ChatState, building the lookup table on the first call.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Quadevel.Core.Domain.ChatStates
{
    public class ChatStateMapper
    {
        public const string COMPOSING = "composing";
        public const string PAUSED = "paused";    
        
        private static void InitializeStates(){
            states = new Dictionary<string, ChatState>
            {
                {COMPOSING, ChatState.Composing},
                {PAUSED, ChatState.Paused}
            };
        }
        public static ChatState ChatStateFrom(string chatState)
        {
            if (states == null)
            {
                InitializeStates();
            }
            
            // Any unknown string falls back to Paused: "composing" gives Composing and "active"
            // gives Paused. A null string makes TryGetValue throw.
            return states.TryGetValue(chatState, out ChatState value) ? value : ChatState.Paused;
        }


        private static Dictionary<string, ChatState> states = null;
    }
}
