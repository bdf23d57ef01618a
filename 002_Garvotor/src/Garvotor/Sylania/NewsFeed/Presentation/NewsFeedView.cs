/*
 * News feed screen contract with one Show method per CardType layout; each takes the card's
 * content, creation date, a click callback, and flags for a video card image and a deep link.
 */
using System;

namespace Garvotor.Sylania.NewsFeed.Presentation
{
    public interface NewsFeedView
    {
        /// <summary>
        /// Banner cards take no title or image URL, unlike the classic and captioned image layouts.
        /// </summary>
        void ShowBannerFeed(string id, string message, DateTime creationDate, Action onClick, bool isVideoCardImage, bool hasDeepLink);
        void ShowClassicFeed(string id, string title, string message, string imageUrl, DateTime creationDate, Action onClick, bool isVideoCardImage, bool hasDeepLink);
        void ShowCaptionedImageFeed(string cardId, string cardTitle, string cardMessage, string cardImageUrl, DateTime cardCreationDate, Action onClick, bool isVideoCardImage, bool hasDeepLink);
        
        void ToggleTriviatopia(bool isActive);
        /// <summary>
        /// Raised by the view to signal exit; subscribers handle leaving the screen.
        /// </summary>
        event Action OnExit;
    }
}
