/*
 * Hands each question report to the app's Metrics, with one metric call per report.
 */
using Garvotor.Sylania.QuestionReports.Core.Domain;
using Garvotor.Sylania.Shared.Infrastructure;

namespace Garvotor.Sylania.Integration.QuestionReports
{
    /// <summary>
    /// Sends each question report to the app's metrics.
    /// </summary>
    public class DefaultQuestionReportMetricsGateway : QuestionReportMetricsGateway
    {
        private readonly Metrics metrics;

        public DefaultQuestionReportMetricsGateway(Metrics metrics)
        {
            this.metrics = metrics;
        }

        public void SendQuestionReportMetric(QuestionReport questionReport)
        {
            // The report object goes through untouched, and building the event is left to Metrics.
            metrics.QuestionReport(questionReport);
        }
    }
}
