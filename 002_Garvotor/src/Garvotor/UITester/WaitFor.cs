/*
 * Factory methods for the wait objects a test yields to PlayModeRunner. Compound waits are built
 * by chaining: a GameObjectAppeared wait for the pattern is passed into a component wait, which is
 * passed into an activation wait. The InputField, Button and Toggle helpers only fix the component
 * type.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Garvotor.UITester {
    public class WaitFor {
        /// <summary>
        /// When a test yields a Condition, PlayModeRunner calls CheckFailed on it after the wait,
        /// so an exception from it fails the test.
        /// </summary>
        public static Condition Condition(Func<bool> condition) {
            return new Condition(condition);
        }

        public static Seconds Seconds(float seconds) {
            return new Seconds(seconds);
        }

        public static GameObjectAppeared GameObjectAppeared(string pattern) {
            return new GameObjectAppeared(pattern);
        }

        /// <summary>
        /// The GameObjectAppeared wait for the same pattern is passed in as the inner wait.
        /// </summary>
        public static GameObjectActivated GameObjectActivated(string pattern) {
            var appeared = GameObjectAppeared(pattern);
            return new GameObjectActivated(appeared);
        }

        public static ComponentAppeared<T> ComponentAppeared<T>(string pattern) where T : Component {
            var appeared = GameObjectAppeared(pattern);
            return new ComponentAppeared<T>(appeared);
        }

        /// <summary>
        /// Three layers for one pattern: GameObjectAppeared, then ComponentAppeared&lt;T&gt;, then
        /// ComponentActivated&lt;T&gt;.
        /// </summary>
        public static ComponentActivated<T> ComponentActivated<T>(string pattern) where T : Component {
            var appeared = ComponentAppeared<T>(pattern);
            return new ComponentActivated<T>(appeared);
        }

        public static ComponentAppeared<InputField> InputFieldAppeared(string pattern) {
            return ComponentAppeared<InputField>(pattern);
        }

        public static ComponentActivated<InputField> InputFieldActivated(string pattern) {
            return ComponentActivated<InputField>(pattern);
        }

        public static ComponentAppeared<Button> ButtonAppeared(string pattern) {
            return ComponentAppeared<Button>(pattern);
        }

        public static ComponentActivated<Button> ButtonActivated(string pattern) {
            return ComponentActivated<Button>(pattern);
        }

        public static ComponentAppeared<Toggle> ToggleAppeared(string pattern) {
            return ComponentAppeared<Toggle>(pattern);
        }

        public static ComponentActivated<Toggle> ToggleActivated(string pattern) {
            return ComponentActivated<Toggle>(pattern);
        }

        /// <summary>
        /// Four layers: the pattern's Animation component goes through the full ComponentActivated
        /// chain before the clip name is added.
        /// </summary>
        public static AnimationPlaying AnimationPlaying(string pattern, string clipName) {
            var activated = ComponentActivated<Animation>(pattern);
            return new AnimationPlaying(activated, clipName);
        }

        public static SceneLoaded SceneLoaded(string scene) {
            return new SceneLoaded(scene);
        }

        /// <summary>
        /// Unlike the pattern-based waits, this one and the three below take an object the test
        /// already holds.
        /// </summary>
        public static ComponentDeactivated ComponentDeactivated(Component comp) {
            return new ComponentDeactivated(comp);
        }

        public static ComponentDissapeared ComponentDissapeared(Component comp) {
            return new ComponentDissapeared(comp);
        }

        public static GameObjectDeactivated GameObjectDeactivated(GameObject go) {
            return new GameObjectDeactivated(go);
        }

        public static GameObjectDissapeared GameObjectDissapeared(GameObject go) {
            return new GameObjectDissapeared(go);
        }
    }
}
