/*
 * Builds a presenter for the given view from the registered gateway and keeps no reference to it;
 * the view's ViewOpened handler keeps the presenter reachable.
 */
using Garvotor.Sylania.QuestionReports.Core.Domain;
using Garvotor.Sylania.QuestionReports.Infrastructure;

namespace Garvotor.Sylania.QuestionReports.Presentation
{
    public static class QuestionReportPresenterFactory
    {
        public static void Create(QuestionReportView view)
        {
            var metricsGateway = ConfigurationProvider.ProvideMetricsGateway();
            new QuestionReportPresenter(view, metricsGateway);
        }
    }
}
