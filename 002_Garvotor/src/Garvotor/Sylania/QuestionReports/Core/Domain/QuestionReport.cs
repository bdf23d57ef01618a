/*
 * Pairs a question with the chosen report type and exposes the question's fields directly, while
 * keeping the Question object itself private.
 */
namespace Garvotor.Sylania.QuestionReports.Core.Domain
{
    public class QuestionReport
    {
        public QuestionReport(Question question, QuestionReportType reportType)
        {
            Question = question;
            ReportType = reportType;
        }

        private Question Question { get; set; }

        public string QuestionType => Question.QuestionType;
        public string Language => Question.Language;
        public string Category => Question.Category;
        public long QuestionId => Question.QuestionId;

public QuestionReportType ReportType { get; private set; }
    }
}
