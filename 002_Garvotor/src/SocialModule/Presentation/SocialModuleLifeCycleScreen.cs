using SocialModule.Presentation.Tabs;
using UnityEngine;

namespace SocialModule.Presentation
{
    /// <summary>
    /// The social module's screen as its host sees it: told when it shows and hides.
    /// </summary>
    public class SocialModuleLifeCycleScreen : MonoBehaviour
    {
        public void OnVisible(string referral)
        {
            GetComponent<SocialModuleTabsScreenController>().OnVisible(referral);
        }

        public void OnInvisible()
        {
            GetComponent<SocialModuleTabsScreenController>().OnInvisible();
        }
    }
}
