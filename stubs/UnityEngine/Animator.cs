// Stands in for UnityEngine.Animator, Animation and StateMachineBehaviour. No clips exist here, so the animator's
// controller plays each state for a fixed simulated time: SetTrigger or Play enters a state named after the trigger,
// its behaviours get OnStateEnter, OnStateUpdate each frame with the normalized time, and OnStateExit when it ends.
// A state entered from rest enters the state machine (OnStateMachineEnter); a state that plays to its end with no
// other after it leaves the state machine through its exit (OnStateMachineExit).
// An enabled animator at rest plays its default state, as Unity does on enabling and after the exit: "Default" plays
// once, then "Idle" loops (its normalized time goes on past 1) until a trigger; neither leaves the state machine, and
// an animator disabled in them goes back to rest, so enabling it again plays the default state again. A trigger set
// while the animator is inactive or disabled is dropped, as Unity's animator, not playing then, drops it.
// The controller holds every state machine behaviour the code asks it for. A state entered by Play has the name
// played; a state a trigger enters answers to the trigger's name and takes the first other name the code asks of it
// (IsName): the controller's own name for the state a trigger leads to ("ShowRateTransition" after "rate") is known
// only to the code. A name taken by one trigger's state is not another's.
// A clip's events are saved asset state: PrefabStates.txt names, for an object's animator, the method the clip of a
// state (or of "Default", its default state) calls at its end; when that state plays to its end the animator sends
// the message to its object's scripts, as Unity sends an animation event. Such a state (also one saved with a clip
// that calls nothing) is also entered by a bool of its name set true (a transition on that bool); other bools enter
// no state.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Animator : Behaviour
    {
        /// <summary>How long each state plays, in simulated seconds.</summary>
        public const float StateSeconds = 0.25f;

        private static readonly int BaseLayerHash = StringToHash("Base Layer");

        private const string DefaultState = "Default";
        private const string IdleState = "Idle";

        private static readonly List<Animator> Live = new List<Animator>();

        private readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        private readonly Dictionary<int, int> integers = new Dictionary<int, int>();
        private readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();
        private readonly List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
        private string stateName;
        private bool stateByTrigger;
        /// <summary>The names the code asked of trigger states (IsName), each with the trigger whose state took it.</summary>
        private readonly Dictionary<string, string> askedNames = new Dictionary<string, string>();
        private float stateTime;
        /// <summary>The saved clip events: for a state, the method its clip calls at its end.</summary>
        private readonly Dictionary<string, string> clipEnds = new Dictionary<string, string>();

        public Animator()
        {
            Live.Add(this);
        }

        public float speed { get; set; } = 1f;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public bool applyRootMotion { get; set; }

        public AnimatorUpdateMode updateMode { get; set; }

        public bool isInitialized
        {
            get { return true; }
        }

        public static int StringToHash(string name)
        {
            var hash = 17;
            foreach (var character in name)
            {
                hash = hash * 31 + character;
            }
            return hash;
        }

        public void SetTrigger(string name)
        {
            if (isActiveAndEnabled)
            {
                Enter(name, true);
            }
        }

        public void SetTrigger(int id)
        {
            SetTrigger(id.ToString());
        }

        public void ResetTrigger(string name)
        {
        }

        public void ResetTrigger(int id)
        {
        }

        public void Play(string name)
        {
            Enter(name, false);
        }

        public void Play(string name, int layer)
        {
            Enter(name, false);
        }

        public void Play(string name, int layer, float normalizedTime)
        {
            Enter(name, false);
        }

        public void SetBool(string name, bool value)
        {
            bools[StringToHash(name)] = value;
            if (value && clipEnds.ContainsKey(name) && isActiveAndEnabled)
            {
                Enter(name, true);
            }
        }

        public void SetBool(int id, bool value)
        {
            bools[id] = value;
        }

        public bool GetBool(string name)
        {
            return GetBool(StringToHash(name));
        }

        public bool GetBool(int id)
        {
            bool value;
            return bools.TryGetValue(id, out value) && value;
        }

        public void SetInteger(string name, int value)
        {
            integers[StringToHash(name)] = value;
        }

        public int GetInteger(string name)
        {
            int value;
            return integers.TryGetValue(StringToHash(name), out value) ? value : 0;
        }

        public void SetFloat(string name, float value)
        {
            floats[StringToHash(name)] = value;
        }

        public float GetFloat(string name)
        {
            float value;
            return floats.TryGetValue(StringToHash(name), out value) ? value : 0f;
        }

        public void Rebind()
        {
            bools.Clear();
            integers.Clear();
            floats.Clear();
            stateName = null;
        }

        public void Update(float deltaTime)
        {
            Advance(deltaTime);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(stateName ?? string.Empty, stateName == null ? 1f : stateTime / StateSeconds, StateSeconds,
                stateName != null && stateByTrigger ? askedNames : null);
        }

        public T GetBehaviour<T>() where T : StateMachineBehaviour
        {
            foreach (var behaviour in behaviours)
            {
                var found = behaviour as T;
                if (found != null)
                {
                    return found;
                }
            }
            if (typeof(T).IsAbstract)
            {
                return null;
            }
            var created = ScriptableObject.CreateInstance<T>();
            behaviours.Add(created);
            return created;
        }

        public T[] GetBehaviours<T>() where T : StateMachineBehaviour
        {
            return new[] { GetBehaviour<T>() };
        }

        /// <summary>The clip of STATE calls METHOD (or nothing, when null) at its end (PrefabStates.txt's "PREFAB/PATH clip STATE [METHOD]").</summary>
        internal void AddClipEnd(string state, string method)
        {
            clipEnds[state] = method;
        }

        private void Enter(string name, bool byTrigger)
        {
            var fromRest = stateName == null;
            if (!fromRest)
            {
                Notify(behaviour => behaviour.OnStateExit(this, GetCurrentAnimatorStateInfo(0), 0));
            }
            stateName = name;
            stateByTrigger = byTrigger;
            stateTime = 0f;
            if (fromRest && name != DefaultState)
            {
                Notify(behaviour => behaviour.OnStateMachineEnter(this, BaseLayerHash));
            }
            Notify(behaviour => behaviour.OnStateEnter(this, GetCurrentAnimatorStateInfo(0), 0));
        }

        private void Advance(float deltaTime)
        {
            if (stateName == null)
            {
                return;
            }
            stateTime += deltaTime * speed;
            Notify(behaviour => behaviour.OnStateUpdate(this, GetCurrentAnimatorStateInfo(0), 0));
            string method;
            if (stateTime >= StateSeconds && clipEnds.TryGetValue(stateName, out method) && method != null)
            {
                gameObject.SendMessage(method);
            }
            if (stateName == DefaultState && stateTime >= StateSeconds)
            {
                Enter(IdleState, false);
            }
            else if (stateName != null && stateName != IdleState && stateTime >= StateSeconds)
            {
                var ended = GetCurrentAnimatorStateInfo(0);
                stateName = null;
                Notify(behaviour => behaviour.OnStateExit(this, ended, 0));
                Notify(behaviour => behaviour.OnStateMachineExit(this, BaseLayerHash));
            }
        }

        private void Notify(Action<StateMachineBehaviour> call)
        {
            foreach (var behaviour in behaviours.ToArray())
            {
                try
                {
                    call(behaviour);
                }
                catch (Exception exception)
                {
                    Debug.LogException(exception, this);
                }
            }
        }

        /// <summary>Moves the scene's animators on by one frame (the frame loop calls it after the coroutines).</summary>
        internal static void AdvanceAll()
        {
            foreach (var animator in Live.ToArray())
            {
                if (!animator || animator.gameObject == null || !animator.gameObject.inScene)
                {
                    Live.Remove(animator);
                    continue;
                }
                if (!animator.isActiveAndEnabled)
                {
                    if (animator.stateName == DefaultState || animator.stateName == IdleState)
                    {
                        animator.stateName = null;
                    }
                    continue;
                }
                if (animator.stateName == null)
                {
                    animator.Enter(DefaultState, false);
                }
                animator.Advance(animator.updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime);
            }
        }

        internal static void Clear()
        {
            Live.Clear();
        }
    }

    public enum AnimatorUpdateMode
    {
        Normal = 0,
        AnimatePhysics = 1,
        UnscaledTime = 2
    }

    public partial class RuntimeAnimatorController : Object
    {
    }

    public partial struct AnimatorStateInfo
    {
        private readonly string name;
        private readonly Dictionary<string, string> askedNames;

        internal AnimatorStateInfo(string name, float normalizedTime, float length, Dictionary<string, string> askedNames)
        {
            this.name = name;
            this.askedNames = askedNames;
            this.normalizedTime = normalizedTime;
            this.length = length;
        }

        public float normalizedTime { get; private set; }

        public float length { get; private set; }

        public float speed
        {
            get { return 1f; }
        }

        public bool loop
        {
            get { return false; }
        }

        public int shortNameHash
        {
            get { return Animator.StringToHash(name ?? string.Empty); }
        }

        public int fullPathHash
        {
            get { return Animator.StringToHash("Base Layer." + (name ?? string.Empty)); }
        }

        public bool IsName(string stateName)
        {
            if (stateName == name || stateName == "Base Layer." + name)
            {
                return true;
            }
            if (askedNames == null)
            {
                return false;
            }
            var shortName = stateName.StartsWith("Base Layer.", StringComparison.Ordinal) ? stateName.Substring(11) : stateName;
            string trigger;
            if (!askedNames.TryGetValue(shortName, out trigger))
            {
                askedNames[shortName] = name;
                return true;
            }
            return trigger == name;
        }

        public bool IsTag(string tag)
        {
            return false;
        }
    }

    public abstract partial class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateMove(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateIK(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateMachineEnter(Animator animator, int stateMachinePathHash)
        {
        }

        public virtual void OnStateMachineExit(Animator animator, int stateMachinePathHash)
        {
        }
    }

    /// <summary>The legacy animation component: plays its clip for the clip's length on the simulated clock.</summary>
    public sealed partial class Animation : Behaviour, System.Collections.IEnumerable
    {
        private float startedAt = -1f;

        public AnimationClip clip { get; set; }

        public bool playAutomatically { get; set; } = true;

        public WrapMode wrapMode { get; set; }

        public bool isPlaying
        {
            get { return startedAt >= 0f && Time.time - startedAt < (clip == null ? 0f : clip.length); }
        }

        public bool Play()
        {
            startedAt = Time.time;
            return true;
        }

        public bool Play(string animation)
        {
            return Play();
        }

        public void Stop()
        {
            startedAt = -1f;
        }

        public bool IsPlaying(string name)
        {
            return isPlaying;
        }

        public System.Collections.IEnumerator GetEnumerator()
        {
            return new object[0].GetEnumerator();
        }
    }

    public sealed partial class AnimationClip : Object
    {
        public float length { get; set; }

        public bool legacy { get; set; }
    }

    public sealed partial class AnimationEvent
    {
        public string functionName { get; set; }

        public float time { get; set; }
    }
}
