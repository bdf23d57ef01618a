/*
 * Registers the metrics gateway; Init must run before any QuestionReportPresenterFactory.Create.
 */
using Garvotor.Sylania.QuestionReports.Core.Domain;
using Garvotor.Sylania.QuestionReports.Infrastructure;

namespace Garvotor.Sylania.QuestionReports
{
    public static class QuestionReportsModule
    {
        public static void Init(QuestionReportMetricsGateway metricsGateway)
        {
            ConfigurationProvider.Set(metricsGateway);
        }
    }
}
