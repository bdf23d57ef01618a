/*
 * Chat module navigation: build the conversations list, react to becoming visible with a referral
 * or invisible, reset, and open a chat, optionally standalone.
 */
using UniRx;
using UnityEngine;

namespace Quadevel.Presentation.Navigators
{
    public interface INavigator
    {
        void InstantiateConversationsList();
        void OnVisible(string referral);
        void OnInvisible();
        void Reset();
        void NavigateToChat(string conversationId, string referral, bool standalone);
    }
}
