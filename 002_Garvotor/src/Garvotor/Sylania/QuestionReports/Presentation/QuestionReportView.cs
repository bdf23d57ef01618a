/*
 * Report view contract. It exposes streams of report-type clicks and "other" toggle clicks, and an
 * open event carrying the Question and an Action. Its calls reset the selection, clear the other
 * type, and switch between the type list and the other-type view.
 */
using System;
using Garvotor.Sylania.QuestionReports.Core.Domain;
using UniRx;

// ReSharper disable once CheckNamespace

namespace Garvotor.Sylania.QuestionReports.Presentation
{
    public interface QuestionReportView
    {
        IObservable<QuestionReportType> QuestionReportButtonClicked();
        IObservable<Unit> OtherReportTypeToggleClicked();
        /// <summary>
        /// Handlers receive the reported Question plus an Action supplied by whoever opens the
        /// view.
        /// </summary>
        event Action<Question, Action> ViewOpened;
        void SetDefaultReportType();
        void CleanOtherReportType();
        void OpenReportTypesView();
        void OpenOtherReportTypeView();
    }
}
