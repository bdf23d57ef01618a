/*
 * Component that carries the report type set in the Inspector for one report option.
 */
using UnityEngine;

namespace Garvotor.Sylania.QuestionReports.UnityDelivery
{
    public class QuestionReportItem : MonoBehaviour
    {
        [SerializeField]
        public Core.Domain.QuestionReportType reportType;

        public Core.Domain.QuestionReportType GetReportType()
        {
            return reportType;
        }
    }
}
