/*
 * Connects a report view to a metrics gateway. When the view opens, the presenter remembers the
 * question and a callback and resets the view to its defaults. When a report type is chosen, it
 * builds a QuestionReport, sends it as a metric and then runs the callback. The other-type toggle
 * only switches the view to its other-report-type panel.
 */
using System;
using Garvotor.Sylania.QuestionReports.Core.Domain;
using Garvotor.Sylania.QuestionReports.Infrastructure;
using UniRx;

namespace Garvotor.Sylania.QuestionReports.Presentation
{
    public class QuestionReportPresenter
    {
        private readonly QuestionReportView view;
        private readonly QuestionReportMetricsGateway questionReportMetricsGateway;

        /// <summary>
        /// Empty default, so a report click before the first ViewOpened calls no null delegate.
        /// </summary>
        private Action onQuestionReported = () => { };
        /// <summary>
        /// Whatever question the last ViewOpened supplied; it is null before the first one.
        /// </summary>
        private Question question;

        public QuestionReportPresenter(QuestionReportView view, QuestionReportMetricsGateway questionReportMetricsGateway)
        {
            this.view = view;
            this.questionReportMetricsGateway = questionReportMetricsGateway;
            this.view.ViewOpened += OnViewOpened;
            this.view.QuestionReportButtonClicked().Subscribe(OnReportButtonClicked);
            this.view.OtherReportTypeToggleClicked().Subscribe(_ => OnOtherReportTypeToggleClicked());
        }

        private void OnViewOpened(Question question, Action onQuestionReported)
        {
            this.question = question;
            this.onQuestionReported = onQuestionReported;

            view.OpenReportTypesView();
            view.SetDefaultReportType();
            view.CleanOtherReportType();
        }

        private void OnReportButtonClicked(QuestionReportType questionReportType)
        {
            var report = CreateQuestionReport(questionReportType);
            questionReportMetricsGateway.SendQuestionReportMetric(report);

            // The callback runs only after the metric has been handed to the gateway.
            onQuestionReported();
        }

        private QuestionReport CreateQuestionReport(QuestionReportType questionReportType)
        {
            return new QuestionReport(question, questionReportType);
        }

        private void OnOtherReportTypeToggleClicked()
        {
            view.OpenOtherReportTypeView();
        }
    }
}
