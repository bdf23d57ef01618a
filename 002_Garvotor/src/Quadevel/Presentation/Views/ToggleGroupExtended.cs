/*
 * Extends ToggleGroup with an OnChange event. It is raised with the newly active toggle whenever
 * one of the group's direct child toggles is switched on.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

namespace Quadevel.Presentation.Views
{
    public class ToggleGroupExtended : ToggleGroup {

        public delegate void ChangedEventHandler(Toggle newActive);
        public event ChangedEventHandler OnChange;
    
        public void Start () {
            foreach (Transform child in gameObject.transform) {
                var c = child.gameObject.GetComponent<Toggle>                 ();
 c.onValueChanged.AddListener           ((isSelected) => {
                    // Switching off is ignored, so a change between two toggles raises OnChange
                    // once, from the toggle being turned on.
                    if (!isSelected)
                     return;
                    var toggle = Active ();
                    DoOnChange         (toggle);
                });
  
            }
        }

        public Toggle Active()
        {
            return ActiveToggles()
                .FirstOrDefault();
        }

        protected virtual void DoOnChange(Toggle newactive)
        {
            var handler = OnChange;
            if (handler != null) handler(newactive);
        }
    }

}
