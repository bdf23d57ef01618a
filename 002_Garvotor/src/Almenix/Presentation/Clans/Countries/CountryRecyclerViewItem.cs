/*
 * Recycled row in the country list. Bind shows a country's name, records the row's index and turns
 * the toggle on when that country is the current selection.
 */
using Almenix.Core.Domain.Countries;
using Commons.UI;
using Functional.Maybe;
using UnityEngine;
using UnityEngine.UI;

namespace Almenix.Presentation.Clans.Countries
{
    public class CountryRecyclerViewItem : MonoBehaviour, RecyclerViewItem
    {
        public Text Text;
        public Toggle Button;

        public int Index { get; private set; }

        public RectTransform RectTransform { get; private set; }

        /// <summary>
        /// Caches the RectTransform once, so later layout work does not look it up again.
        /// </summary>
        public void Initialize()
        {
            RectTransform = GetComponent<RectTransform>();
        }

        public void SetActive(bool active)
        {
            gameObject.SetActive(active);
        }

        public void Bind(Country country, int index, bool selected)
        {
            Index = index;
            Text.text = country.Name;
            Button.isOn = selected;
        }

        /// <summary>
        /// Exposes the toggle as the row's clickable element.
        /// </summary>
        public Maybe<Selectable> GetClickable()
        {
            return ((Selectable) Button).ToMaybe();
        }
    }
}
