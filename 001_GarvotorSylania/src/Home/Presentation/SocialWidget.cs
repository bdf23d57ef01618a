/*
 * Declares a social panel that creates a requested number of user item views for the caller to
 * fill. Each item reports clicks with its profile and exposes its screen position.
 */
using System;
using System.Collections.Generic;
using Garvotor.Sylania.Authentication.Presentation;
using Garvotor.Sylania.Shared.Core;

namespace Garvotor.Sylania.Home.Presentation
{
    public interface SocialWidget
    {
        void Show(bool showFacebookButton);
        List<SocialWidgetItem> InstantiateUserItems(int count);
        LinkAccountWidgetView GetLinkAccountWidget();
        event Action ShareApp;
    }

    public interface SocialWidgetItem
    {
        event Action<UserProfile> OnClick;
        void Show(UserProfile profile);
        void Hide();
        UnityEngine.Vector2 GetScreenPosition();
    }
}
