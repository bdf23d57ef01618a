/*
 * Relays app pause and resume to every active ScreenLifeCycle on this object and its children, and
 * passes the referral through on resume.
 */
using Almenix.Core.Infrastructure.Utils;
using Commons.Extensions;
using UnityEngine;

namespace Almenix.Presentation.Navigations
{
    public class AlmenixLifeCycle : MonoBehaviour
    {
        public void OnPause()
        {
            AlmeNixLog.Info(this, "AlmenixLifeCycle OnPause");
            gameObject.GetComponentsInChildren<ScreenLifeCycle>().ForEach(screen => screen.OnPause());
        }

        public void OnResume(string referral)
        {
            AlmeNixLog.Info(this, "AlmenixLifeCycle OnResume");
            gameObject.GetComponentsInChildren<ScreenLifeCycle>().ForEach(screen => screen.OnResume(referral));
        }
    }
}
