/*
 * Execute reads the localized texts fresh on every call and adds benefit items in a fixed order:
 * chat, lives, match. An item is added only when its feature is on, so the list can be empty. Two
 * toggle sources are consulted: the social module's FeatureToggle for chat and item requests, and
 * the clan module's own toggle, looked up by the string "match-request", for matches. The nested
 * FirstTimePopupParams only holds the result, and GetItems returns the same list it was given, not
 * a copy.
 */
using System.Collections.Generic;
using Garvotor.I18n;
using SocialModule.Core.FeatureToggles;
using SocialModule.Presentation.UX.Popup;
using ClanFeatureToggle = Almenix.Core.Domain.FeatureToggles.FeatureToggle;

namespace SocialModule.Presentation.UX.Actions
{
    /// <summary>
    /// The texts of the first-time (join benefit) popup, with one benefit item per social feature
    /// that is on.
    /// </summary>
    public class GenerateFirstTimePopupParams
    {
        private readonly I18nTexts i18nTexts;
        private readonly ClanFeatureToggle clanFeatureToggle;
        private readonly FeatureToggle featureToggle;

        public GenerateFirstTimePopupParams(I18nTexts i18nTexts, ClanFeatureToggle clanFeatureToggle, FeatureToggle featureToggle)
        {
            this.i18nTexts = i18nTexts;
            this.clanFeatureToggle = clanFeatureToggle;
            this.featureToggle = featureToggle;
        }

        public FirstTimePopupParams Execute()
        {
            var items = new List<FTUEItem>();
            // Traced: with ChatSingle off, ItemRequest on and "match-request" on, the items are
            // lives then match.
            featureToggle.Do(SocialFeatures.ChatSingle, () => items.Add(Item("TID_clan_benefit_chat", "chat")));
            featureToggle.Do(SocialFeatures.ItemRequest, () => items.Add(Item("TID_clan_benefit_lives", "lives")));
            clanFeatureToggle.Do("match-request", () => items.Add(Item("TID_clan_benefit_match", "match")));
            return new FirstTimePopupParams(i18nTexts.GetText("TID_clan_benefit_title"),
                i18nTexts.GetText("TID_clan_join_txt"),
                i18nTexts.GetText("TID_clan_explore"),
                items);
        }

        private FTUEItem Item(string key, string spriteName)
        {
            // Only the text is localized; the sprite name is passed through as given.
            return new FTUEItem(i18nTexts.GetText(key), spriteName);
        }

        public class FirstTimePopupParams
        {
            private readonly string title;
            private readonly string description;
            private readonly string acceptButtonText;
            private readonly List<FTUEItem> items;

            public FirstTimePopupParams(string title, string description, string acceptButtonText, List<FTUEItem> items)
            {
                this.title = title;
                this.description = description;
                this.acceptButtonText = acceptButtonText;
                this.items = items;
            }

            public string GetTitle()
            {
                return title;
            }

            public string GetDescription()
            {
                return description;
            }

            public string GetAcceptButtonText()
            {
                return acceptButtonText;
            }

            public List<FTUEItem> GetItems()
            {
                return items;
            }
        }
    }
}
