/*
 * Builds the clan-creation screen and its presenter from the shared clan factories. The presenter
 * receives the main-thread scheduler, UniRx's default time-based scheduler and an analytics event
 * subject, along with the clan actions and services. The view factory only loads and instantiates
 * the prefab and returns its CreateClanController component.
 */
using System;
using Almenix.Core.Domain.Clans;
using Almenix.Core.Domain.Countries;
using Almenix.Infrastructure.Factories;
using UnityEngine;
using ViewNavigator.Infrastructure.Behaviours;

namespace Almenix.Presentation.Clans
{
    public static class CreateClanProvider
    {
        public static CreateClanPresenter ProvideCreateClanPresenter(CreateClanView view)
        {
                // Named arguments keep each dependency matched to its parameter regardless of the
                // order in which they are listed.
                return new CreateClanPresenter(view: view,
                                               createClan: ClanProvider.ProvideCreateClan(),
                                               validateInappropriateLanguage: ClanProvider.ProvideValidateInappropriateLanguage(),
                                               emblemService: ClanProvider.ProvideEmblemService(),
                                               i18nTexts: ClanProvider.ProvideI18nTexts(),
                                               mainThread: UniRx.Scheduler.MainThread,
                                               scheduler: UniRx.Scheduler.DefaultSchedulers.TimeBasedOperations,
                                               eventSubject: ClanProvider.ProvideClanAnalyticsEventSubject());
           
        }
        
        public static UnityView ProvideCreateClanView()
        {
            string prefabPath = ClanProvider.ProvideClanPrefabProvider().ProvideCreateClanPrefabPath();
            GameObject prefabView = Resources.Load<GameObject>(prefabPath);
            GameObject instantiate = UnityEngine.Object.Instantiate(prefabView);
            // GetComponent returns null when the prefab root has no CreateClanController, so the
            // prefab has to carry one.
            return instantiate.GetComponent<CreateClanController>();
        }
    }
}
