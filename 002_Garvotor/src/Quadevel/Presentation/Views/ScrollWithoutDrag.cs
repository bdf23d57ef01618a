/*
 * A ScrollRect whose drag begin, drag and drag end overrides return without calling the base, so
 * pointer drags never move its content.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Quadevel.Presentation.Views
{
    public class ScrollWithoutDrag : ScrollRect{

        public ScrollWithoutDrag () {
            
        }

        public override void OnBeginDrag (PointerEventData eventData) {
            return;
        }

        public override void OnDrag (PointerEventData eventData) {
            return;
        }

        public override void OnEndDrag (PointerEventData eventData) {
            return;
        }
    }
}
