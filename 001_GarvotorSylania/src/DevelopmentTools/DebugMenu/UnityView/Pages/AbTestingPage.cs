/*
 * Debug page that shows the logged-in user and lets a tester replace the A/B testing tag with a
 * fake one. A campaign dropdown and a segment dropdown are filled from the fixed allCampaigns
 * table, each starting with a NO CAMPAIGN or NO SEGMENT placeholder. Confirming builds an
 * ExperimentTag from the pick, serializes it to JSON and stores it in DebugToggles when the
 * fake-tag toggle is on. OnOpen shows the fake tag while one is in use, else the player's real
 * tag, and needs Setup to have supplied the user-id source first.
 */
using Newtonsoft.Json;
using Garvotor.Sylania.ABTesting.Core.Actions.Messages;
using Garvotor.Collections;
using Garvotor.Sylania.Authentication.Core;
using Garvotor.Sylania.Shared.Core.Factories;
using Garvotor.Sylania.Shared.Infrastructure.Provider;
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Functional.Maybe.MaybeSideEffects;
using Functional.Maybe;

namespace Garvotor.Sylania.DevelopmentTools.DebugMenu.UnityView.Pages
{
    public class AbTestingPage : DebugPage
    {
        [SerializeField]
        private Text UserId;

        [SerializeField]
        private Toggle useFakeTag;

        [SerializeField]
        private TextMeshProUGUI currentTag;

        /// <summary>
        /// Set by Setup; OnOpen invokes it, so it must be set before the page opens.
        /// </summary>
        private Func<Maybe<long>> currentUserId;

        [SerializeField]
        private Dropdown campaigns;
        [SerializeField]
        private Dropdown segments;
        [SerializeField]
        private Button confirm;

        /// <summary>
        /// Campaign codes mapped to their segment names; campaign dropdown index i+1 is the i-th
        /// key of Keys(), so ConfirmTag, PrepareCampaigns and the change listener all rely on
        /// Keys() enumerating in one order.
        /// </summary>
        private readonly Map<String, List<String>> allCampaigns = Map.Of(
            Entry.Create("TC2-AB010", new List<String> { "CONTROL", "TRIVIATOPIA" }),
            Entry.Create("TC2-AB011", new List<String> { "CONTROL", "WITHOUT_DEALS" }),
            Entry.Create("TC2-AB015", new List<String> { "CONTROL", "QUESTS" }),
            Entry.Create("TC2-AB016", new List<String> { "CONTROL", "EVENT_ENABLED_BY_GOLD" })
        );

        public override string PageName
        {
            get { return "A/B testing"; }
        }

        private void Awake()
        {
            useFakeTag.onValueChanged.AddListener(ToggleUseFakeTag);
            confirm.onClick.AddListener(ConfirmTag);
            InitDropdowns();
        }

        private void InitDropdowns()
        {
            // Reset first so each dropdown holds its placeholder at index 0 before the campaigns
            // are appended after it.
            ResetCampaignsAndSegments();
            PrepareCampaigns();
        }

        private void ConfirmTag()
        {
            int campaignIndex = campaigns.value;
            int segmentIndex = segments.value;
            // Index 0 is the NO CAMPAIGN placeholder: confirming it turns the fake tag off instead
            // of building one.
            if (campaignIndex == 0)
            {
                ToggleUseFakeTag(false);
                return;
            }

            // Example: campaign index 2 gives key index 1, "TC2-AB011", and segment index 1 then
            // gives "WITHOUT_DEALS".
            var cleanDropDownIndex = campaignIndex - 1;
            var key = allCampaigns.Keys().ToList()[cleanDropDownIndex];
            var value = allCampaigns.Get(key).Value[segmentIndex];
            var tag = new ExperimentTag(key, value);
            // Stored only while the fake-tag toggle is on, but the label shows the new tag either
            // way.
            UpdateTag(JsonConvert.SerializeObject(tag));
            currentTag.text = tag.ToString();
        }

        private void PrepareSegments(List<string> segments)
        {
            this.segments.ClearOptions();
            foreach (var segment in segments)
            {
                this.segments.options.Add(new Dropdown.OptionData(segment));
            }
        }

        private void PrepareCampaigns()
        {
            foreach (var campaign in allCampaigns.Keys())
            {
                campaigns.options.Add(new Dropdown.OptionData(campaign));
            }

            campaigns.onValueChanged.AddListener(index =>
            {
                // A campaign replaces the segment options with its own list, which has no
                // placeholder, so segment index 0 is its first segment; picking the placeholder
                // rebuilds both dropdowns.
                segments.ClearOptions();
                if (index == 0)
                {
                    InitDropdowns();
                }
                else
                {
                    var cleanDropDownIndex = index - 1;
                    var key = allCampaigns.Keys().ToList()[cleanDropDownIndex];
                    PrepareSegments(allCampaigns.Get(key).Value);
                    segments.RefreshShownValue();
                }
            });
        }

        private void ResetCampaignsAndSegments()
        {
            resetDropdown(campaigns, "NO CAMPAIGN");
            resetDropdown(segments, "NO SEGMENT");
        }

        void resetDropdown(Dropdown dropdown, string defaultText)
        {
            dropdown.ClearOptions();
            dropdown.options.Add(new Dropdown.OptionData(defaultText));
            dropdown.Select();
            dropdown.RefreshShownValue();
        }
        public void Setup(Func<Maybe<long>> currentUserId)
        {
            this.currentUserId = currentUserId;
        }

        public override void OnOpen()
        {
            // Without a user the fake-tag toggle is disabled and the label reads "Not logged in".
            currentUserId.Invoke().Do(RefreshWithUser).DoWhenAbsent(RefreshWithoutUser);
            bool usingFakeTag = InfrastructureFactory.DebugToggles().UsingFakeTag();
            // Setting isOn raises onValueChanged when the value differs, which writes the same
            // value back through ToggleUseFakeTag.
            this.useFakeTag.isOn = usingFakeTag;
            if (usingFakeTag)
            {
                // If the fake or real tag is absent, the label keeps its previous text.
                InfrastructureFactory.DebugToggles().GetFakeTag().Do(tag => currentTag.text = tag.ToString());
            }
            else
            {
                SetCurrentTag();
            }
        }

        void SetCurrentTag()
        {
            var playerDetails = SharedServicesProvider.ProvidePlayerDetails();

            playerDetails.GetABTestingTag().Do(tag => currentTag.text = tag.ToString());
        }

        private void ToggleUseFakeTag(bool usingFakeTag)
        {
            InfrastructureFactory.DebugToggles().UseFakeTag(usingFakeTag);
        }

        private void UpdateTag(string fakeTagValue)
        {
            if (useFakeTag.isOn)
            {
                InfrastructureFactory.DebugToggles().SetFakeTag(fakeTagValue);
            }
        }

        private void RefreshWithUser(long userId)
        {
            UserId.text = "UserId: " + userId;
            useFakeTag.interactable = true;
        }

        private void RefreshWithoutUser()
        {
            UserId.text = "Not logged in";
            useFakeTag.interactable = false;
        }
    }
}
