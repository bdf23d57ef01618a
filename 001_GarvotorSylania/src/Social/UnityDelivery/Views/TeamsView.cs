/*
 * Embeds the social module's screen in a container and drives its visibility. Awake adds the
 * screen and hides the view at once. Show and Hide tell the embedded screen before toggling this
 * object. Setup must supply a translator before ShowFullLivesToast is called.
 */
using System;
using Garvotor.Sylania.Social.UnityDelivery;
using Garvotor.Platform.SocialModule.FirstTimePopupModule;
using Garvotor.Translation;
using SocialModule.Presentation;
using SocialModule.Presentation.Tabs;
using UnityEngine;

namespace Garvotor.Sylania.Social.UnityDelivery.Views
{
    public class TeamsView : MonoBehaviour
    {
        [SerializeField] private RectTransform container = null;
        
        private SocialModuleLifeCycleScreen socialView;
        private Translator translator;

        private void Awake()
        {
            socialView = SocialModule.Presentation.SocialModule.AddToParent(container);

            Hide();
        }
        
        public void Setup(Translator translator)
        {
            this.translator = translator; 
        }

        public virtual void Show()
        {
            socialView.OnVisible("dashboard");
            gameObject.SetActive(true);
        }
        
        public virtual void Hide()
        {
            socialView.OnInvisible();
            gameObject.SetActive(false);
        }

        public void ShowItemRequestTab()
        {
            socialView.GetComponent<SocialModuleTabsScreenController>().ShowItemRequestView();
        }

        public void ShowFullLivesToast()
        {
            var message = translator.Translate("TID_full_lives");
            // The toast stays for two seconds and is placed in the same container as the social
            // screen.
            Toast.Create(message, TimeSpan.FromSeconds(2), container).Show();
        }
    }
}
