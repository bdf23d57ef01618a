/*
 * Shows a popup from a bundle made by GetBundle and reports through the observable from OnCreate
 * how it was closed. GetBundle stores the three texts under fixed keys and the item list by its
 * type. OnCreate reads them back, shows any missing text as empty, and writes each item's text on
 * its own line. Both buttons go to Close, which destroys the popup, then emits Accept or Close and
 * completes the stream.
 */
using System.Collections.Generic;
using System.Linq;
using Functional.Maybe;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace SocialModule.Presentation.UX.Popup
{
    /// <summary>
    /// The join-benefit popup: title, description, one line per benefit item, an accept and a
    /// close button. It closes itself and reports which button closed it.
    /// </summary>
    public class JoinBenefitPopup : MonoBehaviour
    {
        private const string TitleKey = "title";
        private const string DescriptionKey = "description";
        private const string AcceptButtonTextKey = "acceptButtonText";

        [SerializeField] private Text title = null;
        [SerializeField] private Text description = null;
        [SerializeField] private Text acceptButtonText = null;
        [SerializeField] private Text items = null;
        [SerializeField] private Button acceptButton = null;
        [SerializeField] private Button closeButton = null;

        public static Bundle GetBundle(string title, string description, string acceptButtonText, List<FTUEItem> items)
        {
            var bundle = new Bundle();
            bundle.Set(title, TitleKey);
            bundle.Set(description, DescriptionKey);
            bundle.Set(acceptButtonText, AcceptButtonTextKey);
            // A null list is stored as an empty one, so OnCreate shows no item lines.
            bundle.Set(items ?? new List<FTUEItem>());
            return bundle;
        }

        public IObservable<PopupEvent> OnCreate(Bundle bundle)
        {
            title.text = bundle.Get<string>(TitleKey).OrElse(string.Empty);
            description.text = bundle.Get<string>(DescriptionKey).OrElse(string.Empty);
            acceptButtonText.text = bundle.Get<string>(AcceptButtonTextKey).OrElse(string.Empty);
            // One Text holds all the items, one per line: two items with texts A and B show as A,
            // then B below it.
            items.text = string.Join("\n", bundle.Get<List<FTUEItem>>().OrElse(new List<FTUEItem>())
                .Select(item => item.Text).ToArray());

            var result = new Subject<PopupEvent>();
            acceptButton.onClick.AddListener(() => Close(result, PopupEvent.Accept));
            closeButton.onClick.AddListener(() => Close(result, PopupEvent.Close));
            return result;
        }

        private void Close(Subject<PopupEvent> result, PopupEvent popupEvent)
        {
            // Destroy takes effect at the end of the frame, so the subscriber still gets the event
            // sent below.
            Destroy(gameObject);
            result.OnNext(popupEvent);
            result.OnCompleted();
        }
    }
}
