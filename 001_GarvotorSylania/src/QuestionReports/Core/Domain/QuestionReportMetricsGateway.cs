/*
 * Contract for sending a question report to metrics.
 */
namespace Garvotor.Sylania.QuestionReports.Core.Domain
{
    public interface QuestionReportMetricsGateway
    {
        void SendQuestionReportMetric(QuestionReport questionReport);
    }
}
