/*
 * Produces a question group whose default question carries its downloaded image bytes when that
 * question is of image type. ImageUrlSelectionService chooses the URL that suits the screen,
 * HttpGateway fetches it, and the bytes are wrapped in a new group. Non-image questions and failed
 * downloads yield the original group unchanged, and download failures are reported to Metrics.
 */
using System;
using System.Linq;
using Garvotor.Sylania.ClassicMode.Core.Actions.Messages;
using Garvotor.Sylania.Questions.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Infrastructure;
using UniRx;
using UnityEngine;

namespace Garvotor.Sylania.PowerUps.Core.Domain.Services
{
    public class LoadImageService
    {
        private readonly HttpGateway              httpGateway;
        private readonly ImageUrlSelectionService imageUrlSelectionService;
        private readonly Metrics                  metrics;

        public LoadImageService(HttpGateway httpGateway, ImageUrlSelectionService imageUrlSelectionService, Metrics metrics)
        {
            this.httpGateway              = httpGateway;
            this.imageUrlSelectionService = imageUrlSelectionService;
            this.metrics                  = metrics;
        }

        public IObservable<QuestionGroup> LoadQuestionGroupImages(QuestionGroup questionGroup)
        {
            Question defaultQuestion = questionGroup.DefaultQuestion;

            // Defer postpones the image-type check and any request until subscription, so each
            // subscription builds its own chain.
            return Observable.Defer(()
                                        => IsImageType(defaultQuestion)
                                               ? LoadImage(questionGroup, defaultQuestion)
                                               : ReturnInitialQuestionGroup(questionGroup));
        }

        private IObservable<QuestionGroup> LoadImage(QuestionGroup questionGroup, Question defaultQuestion)
        {
            // The URL is chosen while the chain is being built, before Catch is attached, so an
            // error from the size lookup does not turn into the fallback group.
            string urlByClientResolution = imageUrlSelectionService.GetImageUrlWithCorrectSize(defaultQuestion.UrlImagesByResolution);

            return httpGateway.Get(urlByClientResolution)
                              .Select(response => response.RawBody)
                              .Select(bytes => CreateQuestionGroupWithImage(questionGroup, defaultQuestion, bytes))
                              .Catch((Exception exception) =>
                                     {
                                         SendErrorMetric(exception);
                                         return ReturnInitialQuestionGroup(questionGroup);
                                     });
        }

        private static bool IsImageType(Question defaultQuestion)
        {
            return defaultQuestion.IsImageType();
        }

        private static IObservable<QuestionGroup> ReturnInitialQuestionGroup(QuestionGroup questionGroup)
        {
            return Observable.Return(questionGroup);
        }

        private void SendErrorMetric(Exception exception)
        {
            metrics.LoadImageError(exception);
        }

        private static QuestionGroup CreateQuestionGroupWithImage(QuestionGroup questionGroup, Question defaultQuestion, byte[] bytes)
        {
            // Only the default question changes; the power-up, second-chance and backup questions
            // pass through as they are.
            return new QuestionGroup(defaultQuestion.CreateWithImageLoaded(bytes), questionGroup.PowerUpQuestion, questionGroup.SecondChanceQuestion, questionGroup.BackupQuestion);
        }
    }
}
