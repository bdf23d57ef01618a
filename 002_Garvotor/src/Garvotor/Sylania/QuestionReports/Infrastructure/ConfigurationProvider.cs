/*
 * Stores the report metrics gateway in the shared DependencyProvider and reads it back. Set,
 * called through QuestionReportsModule.Init, has to run before ProvideMetricsGateway.
 */
using Garvotor.Sylania.QuestionReports.Core.Domain;
using Garvotor.Sylania.Shared.Infrastructure.Provider;

namespace Garvotor.Sylania.QuestionReports.Infrastructure
{
    public static class ConfigurationProvider
    {
        public static void Set(QuestionReportMetricsGateway QuestionReportMetricsGateway)
        {
            DependencyProvider.Set(QuestionReportMetricsGateway);
        }

        public static QuestionReportMetricsGateway ProvideMetricsGateway()
        {
            return DependencyProvider.Get<QuestionReportMetricsGateway>();
        }
    }
}
