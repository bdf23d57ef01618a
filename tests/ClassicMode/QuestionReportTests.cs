/*
 * Checks the question-report popup. QuestionReportsModule.Init is given a gateway that collects
 * every report sent. The popup is then shown for a question and a type is picked by its toggle.
 * Pressing reportButton sends one report, runs the bundle's callback and hides the popup. The
 * second test shows that closing and reopening the popup drops an earlier pick.
 */
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.QuestionReports;
using Garvotor.Sylania.QuestionReports.Core.Domain;
using Garvotor.Sylania.QuestionReports.UnityDelivery;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.ClassicMode
{
    public class QuestionReportTests
    {
        public QuestionReportTests()
        {
            FrameLoop.Reset();
        }

        [Fact]
        public void ReportingAQuestionSendsThePickedTypeForThatQuestionAndClosesThePopup()
        {
            var sent = new List<QuestionReport>();
            // Init is called in each test so the reports land in that test's own list.
            QuestionReportsModule.Init(new RecordingMetricsGateway(sent));
            var popup = Object.Instantiate(Resources.Load<QuestionReportPopup>("QuestionReportPopup"));
            var reported = false;

            popup.Show(new QuestionReportViewBundle(new Question(42, "Sports", "en", "text"), () => reported = true));
            // Toggles are named after QuestionReportType values, so ToString finds the one for
            // WRONG_ANSWER.
            Find<Toggle>(popup, QuestionReportType.WRONG_ANSWER.ToString()).isOn = true;
            // onClick.Invoke runs the listeners directly, without the pointer handling that checks
            // whether the button is interactable.
            Find<Button>(popup, "reportButton").onClick.Invoke();

            var report = Assert.Single(sent);
            // The report carries the id and language of the question shown, not values picked in
            // the popup.
            Assert.Equal(42, report.QuestionId);
            Assert.Equal("en", report.Language);
            Assert.Equal(QuestionReportType.WRONG_ANSWER, report.ReportType);
            Assert.True(reported);
            Assert.False(popup.gameObject.activeSelf);
        }

        [Fact]
        public void AReportOpenedAgainStartsOnTheFirstTypeListed()
        {
            var sent = new List<QuestionReport>();
            QuestionReportsModule.Init(new RecordingMetricsGateway(sent));
            var popup = Object.Instantiate(Resources.Load<QuestionReportPopup>("QuestionReportPopup"));

            popup.Show(new QuestionReportViewBundle(new Question(1, "Arts", "es", "image"), () => { }));
            Find<Toggle>(popup, QuestionReportType.REPEATED.ToString()).isOn = true;
            Find<Button>(popup, "closeButton").onClick.Invoke();
            // A second bundle, for another question; no type is picked before reporting this time.
            popup.Show(new QuestionReportViewBundle(new Question(2, "Arts", "es", "image"), () => { }));
            Find<Button>(popup, "reportButton").onClick.Invoke();

            var report = Assert.Single(sent);
            Assert.Equal(2, report.QuestionId);
            // REPEATED was picked before closing, yet the report for question 2 has OFFENSIVE.
            Assert.Equal(QuestionReportType.OFFENSIVE, report.ReportType);
        }

        private static T Find<T>(Component root, string name) where T : Component
        {
            return root.GetComponentsInChildren<T>(true).First(component => component.name == name);
        }

        private class RecordingMetricsGateway : QuestionReportMetricsGateway
        {
            private readonly List<QuestionReport> sent;

            public RecordingMetricsGateway(List<QuestionReport> sent)
            {
                this.sent = sent;
            }

            public void SendQuestionReportMetric(QuestionReport questionReport)
            {
                sent.Add(questionReport);
            }
        }
    }
}
