/*
 * Debug page that lists every feature toggle key next to its On or Off state, plus whether the
 * client runs as Dev or Prod. The service and key list are fetched anew on each OnOpen, so the
 * values shown are those at the moment the page opens.
 */
using Garvotor.Sylania.Shared.Core.Factories;
using Garvotor.Sylania.Shared.Core.Service;
using Garvotor.Sylania.Shared.UnityDelivery.Widgets;
using Garvotor.Sylania.Utils;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using Garvotor.Sylania.DevelopmentTools.DebugMenu.UnityView;

namespace Garvotor.Sylania.DevelopmentTools.DebugMenu.Pages
{
    public class FeatureTogglesPage : DebugPage
    {
        [SerializeField]
        private Text isDev;
        [SerializeField]
        private Text toggleValues;
        [SerializeField]
        private Text toggleKeys;

        private FeatureToggleService featureToggleService;
        private List<string> keys;
        public override string PageName
        {
            get { return "Feature Toggles"; }
        }

        public override void OnOpen()
        {
            featureToggleService = FirebaseFeatureFactory.FeatureToggleService();
            keys = FirebaseFeatureFactory.GetTogglesKeys();
            isDev.text = ClientEnviroment.IsDev() ? "Dev" : "Prod";
            RefreshToggles();
            
        }

        private void RefreshToggles()
        {
            // Two parallel columns: line n of toggleKeys names the key whose state is on line n of
            // toggleValues, so both get exactly one line per key. Values carry rich-text colour
            // tags, green for On and red for Off.
            toggleKeys.text = string.Empty;
            toggleValues.text = string.Empty;
            foreach (string key in keys)
            {
                toggleKeys.text += key + "\n";
                toggleValues.text += featureToggleService.IsEnabled(key) ? "<color=#00FF00FF>On</color>\n" : "<color=#FF0000FF>Off</color>\n";
            }
        }
    }
}
