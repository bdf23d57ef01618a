/*
 * Declares what a question-report view offers: observable streams for report-type button clicks
 * and other-type toggle clicks, an opening event carrying a question and callback, and commands
 * switching report-type panels.
 */
using System;
using Garvotor.Sylania.QuestionReports.Core.Domain;
using UniRx;

namespace Garvotor.Sylania.QuestionReports.Presentation
{
    public interface QuestionReportView
    {
        UniRx.IObservable<QuestionReportType> QuestionReportButtonClicked();
        UniRx.IObservable<Unit> OtherReportTypeToggleClicked();
        event Action<Question, Action> ViewOpened;
        void SetDefaultReportType();
        void CleanOtherReportType();
        void OpenReportTypesView();
        void OpenOtherReportTypeView();
    }
}
