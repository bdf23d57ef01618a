/*
 * Offers the player another chance through a gateway and turns their reply into an optional
 * replacement question. Prepare records whether the legacy second chance was already used and
 * readies the gateway before TryToGetAnotherQuestion runs. On the first accepted chance the
 * group's stored second-chance question is returned. Later chances are offered only when unlimited
 * another chance is enabled, and accepting one fetches a new question in the default question's
 * category while the loader shows.
 */
using Garvotor.Sylania.ClassicMode.Core.Actions;
using Garvotor.Sylania.ClassicMode.Core.Actions.Messages;
using Garvotor.Sylania.ClassicMode.Shared;
using Garvotor.Sylania.Loader.Presentation;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Questions.Core.Domain;
using Functional.Maybe;
using UniRx;

namespace Garvotor.Sylania.ClassicMode.Presentation
{
    public class ClassicAnotherChanceService
    {
        private readonly ClassicModeAnotherChanceGateway anotherChanceGateway;
        private readonly ClassicModeFeatureChecker featureChecker;
        private readonly FindQuestion findQuestion;
        private readonly LoaderView loader;

        /// <summary>
        /// Set by Prepare and switched to true on the first accepted chance; it decides both
        /// whether a chance is offered and which question source is used.
        /// </summary>
        private bool wasLegacySecondChanceUsed;
        /// <summary>
        /// Cached together with language because TransformToQuestion runs later, inside the
        /// gateway's observable.
        /// </summary>
        private QuestionGroup questionGroup;
        private string language;

        public ClassicAnotherChanceService(ClassicModeAnotherChanceGateway anotherChanceGateway,
            ClassicModeFeatureChecker featureChecker,
            FindQuestion findQuestion,
            LoaderView loader)
        {
            this.anotherChanceGateway = anotherChanceGateway;
            this.featureChecker = featureChecker;
            this.findQuestion = findQuestion;
            this.loader = loader;
        }

        public IObservable<Maybe<Question>> TryToGetAnotherQuestion(QuestionGroup questionGroup, string language)
        {
            this.language = language;
            this.questionGroup = questionGroup;

            // When unlimited chances are off and the legacy chance is spent, no prompt is shown
            // and Nothing is emitted at once.
            return IsAnotherChanceAvailable()
                ? anotherChanceGateway.Present()
                    .SelectMany(result => TransformToQuestion(result))
                : Observable.Return(Maybe<Question>.Nothing);
        }

        private IObservable<Maybe<Question>> TransformToQuestion(bool accepted)
        {
            if (accepted)
            {
                if (wasLegacySecondChanceUsed)
                {
                    return findQuestion.Execute(questionGroup.DefaultQuestion.Category, language)
                        .ShowLoading(loader);
                }

                // Marking it before returning makes the next accepted chance call FindQuestion
                // instead of reusing the same second-chance question.
                wasLegacySecondChanceUsed = true;
                return Observable.Return(questionGroup.SecondChanceQuestion);
            }

            // A declined prompt emits Nothing and leaves the flag unchanged.
            return Observable.Return(Maybe<Question>.Nothing);
        }

        private bool IsAnotherChanceAvailable()
        {
            return !wasLegacySecondChanceUsed || featureChecker.IsUnlimitedAnotherChanceEnabled();
        }

        public void Prepare(bool usedLegacySecondChance)
        {
            wasLegacySecondChanceUsed = usedLegacySecondChance;
            anotherChanceGateway.Prepare();
        }
    }
}
