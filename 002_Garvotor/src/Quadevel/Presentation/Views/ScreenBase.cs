/*
 * Base for screens: subclasses handle becoming visible, given a referral string, or becoming
 * invisible, and the base only stores a view name set from outside.
 */
using UnityEngine;

namespace Quadevel.Presentation.Views
{
    public abstract class ScreenBase : MonoBehaviour
    {
        private string viewName;

        public abstract void OnVisible (string referral);

        public abstract void OnInvisible ();

        public void SetViewName (string value)
        {
            viewName = value;
        }

        public string GetViewName ()
        {
            return viewName;
        }
    }
}
