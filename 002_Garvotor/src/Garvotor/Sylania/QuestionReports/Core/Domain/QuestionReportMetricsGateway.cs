/*
 * Sends a metric for one QuestionReport.
 */
namespace Garvotor.Sylania.QuestionReports.Core.Domain
{
    public interface QuestionReportMetricsGateway
    {
        void SendQuestionReportMetric(QuestionReport questionReport);
    }
}
