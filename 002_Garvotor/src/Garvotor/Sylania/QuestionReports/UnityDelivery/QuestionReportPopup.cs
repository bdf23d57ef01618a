/*
 * Drives the report popup for the presenter created in Awake. The question and its callback arrive
 * through Prepare and go out through ViewOpened. Item toggles record the chosen report type. The
 * report button emits that type, or OTHER while the other-reason toggle is on, and then hides the
 * popup. SetDefaultReportType, CleanOtherReportType and the two Open...View methods let the caller
 * reset the choice and the text, and switch between the list panel and the free-text panel.
 */
using System;
using System.Linq;
using Garvotor.Sylania.QuestionReports.Core.Domain;
using Garvotor.Sylania.QuestionReports.Presentation;
using Garvotor.Sylania.Shared.Presentation;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.QuestionReports.UnityDelivery
{
    /// <summary>
    /// The popup where the player reports what is wrong with a question: one toggle per report
    /// type (a QuestionReportItem each), a toggle that opens the free-text view for another
    /// reason, and the report button.
    /// </summary>
    public class QuestionReportPopup : MonoBehaviour, QuestionReportView, Hideable, Showable<QuestionReportPopup>
    {
        [SerializeField] private Button reportButton;
        [SerializeField] private Button closeButton;
        [SerializeField] private Toggle otherReportTypeToggle;
        [SerializeField] private GameObject reportTypesView;
        [SerializeField] private GameObject otherReportTypeView;
        [SerializeField] private InputField otherReportTypeText;

        private QuestionReportItem[] reportItems;
        /// <summary>
        /// Updated only when an item's toggle turns on; turning a toggle off leaves the last choice
        /// in place.
        /// </summary>
        private QuestionReportType selectedReportType;

        public event Action<Question, Action> ViewOpened = delegate { };

        private void Awake()
        {
            // Passing true includes items on inactive objects, so hidden items also get listeners.
            reportItems = GetComponentsInChildren<QuestionReportItem>(true);
            foreach (var item in reportItems)
            {
                // Read once per item; the lambda captures this iteration's value, so each toggle
                // records its own type.
                var reportType = item.GetReportType();
                item.GetComponent<Toggle>().onValueChanged.AddListener(isOn =>
                {
                    if (isOn)
                    {
                        selectedReportType = reportType;
                    }
                });
            }

            closeButton.onClick.AddListener(Hide);
            QuestionReportPresenterFactory.Create(this);
            // After wiring, the popup starts hidden; Show reactivates it.
            gameObject.SetActive(false);
        }

        public IObservable<Unit> Show(ViewBundle<QuestionReportPopup> viewBundle)
        {
            gameObject.SetActive(true);
            viewBundle.Apply(this);
            return Observable.ReturnUnit();
        }

        public void Prepare(Question question, Action onQuestionReported)
        {
            ViewOpened(question, onQuestionReported);
        }

        /// <summary>
        /// Each click yields one type, and the other-reason toggle wins over the item choice. For
        /// example, with an item selected but the other toggle on, the click emits OTHER and then
        /// hides the popup.
        /// </summary>
        public IObservable<QuestionReportType> QuestionReportButtonClicked()
        {
            return reportButton.onClick.AsObservable()
                .Select(_ => otherReportTypeToggle.isOn ? QuestionReportType.OTHER : selectedReportType)
                .Do(_ => Hide());
        }

        /// <summary>
        /// Emits only when the toggle turns on, not when it turns off.
        /// </summary>
        public IObservable<Unit> OtherReportTypeToggleClicked()
        {
            return otherReportTypeToggle.onValueChanged.AsObservable()
                .Where(isOn => isOn)
                .AsUnitObservable();
        }

        /// <summary>
        /// Turns off the other-reason toggle and selects the first item. Turning that item's toggle
        /// on also fires its listener, which records the same type. With no items, the choice falls
        /// back to OTHER.
        /// </summary>
        public void SetDefaultReportType()
        {
            otherReportTypeToggle.isOn = false;
            var first = reportItems.FirstOrDefault();
            selectedReportType = first != null ? first.GetReportType() : QuestionReportType.OTHER;
            if (first != null)
            {
                first.GetComponent<Toggle>().isOn = true;
            }
        }

        public void CleanOtherReportType()
        {
            otherReportTypeText.text = string.Empty;
        }

        public void OpenReportTypesView()
        {
            reportTypesView.SetActive(true);
            otherReportTypeView.SetActive(false);
        }

        public void OpenOtherReportTypeView()
        {
            reportTypesView.SetActive(false);
            otherReportTypeView.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public Type GetViewType()
        {
            return GetType();
        }
    }
}
