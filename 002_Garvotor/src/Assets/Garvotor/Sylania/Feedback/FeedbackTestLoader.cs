/*
 * Test harness that drives the feedback module from three buttons. Awake wires the buttons. Start
 * builds the FeedbackModule with a function that instantiates container prefabs under the canvas.
 * AddFeedback and Reload wrap every stored widget in a fresh QuestsFeedbackPresenter and pass the
 * whole list to ShowFeedback, while RemoveAll only destroys and forgets the widgets.
 */
using Garvotor.Sylania.Feedback.Presentation;
using Garvotor.Sylania.Feedback.UnityDelivery;
using Garvotor.Sylania.Quests.UnityDelivery.Feedback;
using Garvotor.Sylania.Quests.Presentation.Feedback;
using Functional;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Garvotor.Sylania.Feedback {
    public class FeedbackTestLoader : MonoBehaviour {
        
        [SerializeField] Canvas canvas;
        [SerializeField] private Button reload;
        [SerializeField] private Button addFeedback;
        [SerializeField] private Button removeAll;
        
        FeedbackModule feedbackModule;

        /// <summary>
        /// Widgets created by AddFeedback, in creation order; RemoveAll destroys them and empties
        /// the list.
        /// </summary>
        private readonly System.Collections.Generic.List<QuestsFeedbackWidget>
            feedbackWidgets = new System.Collections.Generic.List<QuestsFeedbackWidget>();

        private void Awake()
        {
            addFeedback.onClick.AddListener(AddFeedback);
            removeAll.onClick.AddListener(RemoveAll);
            reload.onClick.AddListener(Reload);
        }

        private void Reload() {
            var it = feedbackWidgets.Select<QuestsFeedbackWidget, FeedbackPresenter>(questsFeedbackWidget => new QuestsFeedbackPresenter(questsFeedbackWidget))
                .ToList();
            feedbackModule.ShowFeedback(it);
        }

        private void RemoveAll() {
            feedbackWidgets.ForEach(it => {
                Destroy(it.gameObject);
            });
            feedbackWidgets.Clear();
        }

        private void AddFeedback() {
            QuestsFeedbackWidget contextWidget = InstantiatePrefabByName<QuestsFeedbackWidget>("QuestsFeedbackWidget");
            feedbackWidgets.Add(contextWidget);
            
            var it = feedbackWidgets.Select<QuestsFeedbackWidget, FeedbackPresenter>(questsFeedbackWidget => new QuestsFeedbackPresenter(questsFeedbackWidget))
                .ToList();
            feedbackModule.ShowFeedback(it);
        }

        void Start() {
            // The method group becomes a Func<string, UnityFeedbackContainer>, so the module asks
            // for containers by prefab name and gets them parented under the canvas.
            feedbackModule = InitFeedbackModule(this.InstantiatePrefabByName<UnityFeedbackContainer>);
        }
        
        
        private static T LoadPrefabByName<T>(string prefabName) where T : Object
        {
            // The path is relative to a Resources folder, e.g. "QuestsFeedbackWidget" loads
            // "Prefabs/QuestsFeedbackWidget"; Resources.Load returns null when no asset of type T
            // is found there.
            var prefab = Resources.Load<T>("Prefabs/" + prefabName);
            return prefab;
        }
        
        private T InstantiatePrefabByName<T>(string prefabName) where T : Object
        {
            var prefab = LoadPrefabByName<T>(prefabName);
            return Instantiate(prefab);
        }
        
        private FeedbackModule InitFeedbackModule(System.Func<string, UnityFeedbackContainer> feedbackContainerView)
        {
            return new FeedbackModule(feedbackContainerView);
        }
        
        /// <summary>
        /// This one-argument overload hides Object.Instantiate(T) inside the class, so
        /// InstantiatePrefabByName parents every new object under the canvas transform.
        /// </summary>
        private T Instantiate<T>(T prefab) where T : Object => Instantiate(prefab, canvas.transform);
    }
}
