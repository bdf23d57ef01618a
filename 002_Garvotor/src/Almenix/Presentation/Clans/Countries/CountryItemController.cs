/*
 * Implements one pooled row of the country list: it shows a country's name, remembers the row
 * index it was last bound to, and reports that index when its toggle is clicked.
 */
using System;
using Almenix.Core.Domain.Countries;
using Commons.UI;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;

namespace Almenix.Presentation.Clans.Countries
{
    public class CountryItemController : MonoBehaviour, RecyclerViewItem
    {
        public Text Text;
        public Toggle Button;
        private Country country;
        private RectTransform rectTransform;

        private readonly CompositeDisposable disposable = new CompositeDisposable();

        /// <summary>
        /// Must run before RectTransform is read, because the property only returns the cached
        /// component set here.
        /// </summary>
        public void Initialize()
        {
            rectTransform = GetComponent<RectTransform>();
        }

        public Country GetModel()
        {
            return country;
        }

        public int Index { get; private set; }

        public RectTransform RectTransform => rectTransform;

        public void Bind(Country country, int index)
        {
            Index = index;
            this.country = country;
            Text.text = country.Name;
        }

        /// <summary>
        /// Each call adds another click subscription. Index is read when the click happens, so
        /// after Bind moves this row to a new index, clicks report the new one.
        /// </summary>
        public void SetOnClickAction(Action<int> action)
        {
            disposable.Add(Button.OnPointerClickAsObservable().Subscribe(_ => { action.Invoke(Index); }));
        }

        /// <summary>
        /// Ends every click subscription added by SetOnClickAction.
        /// </summary>
        private void OnDestroy()
        {
            disposable.Dispose();
        }
    }
}
