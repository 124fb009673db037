// Stand-in for Unity's Animator: clips are art and are not played. A trigger enters the state an animator's data names for
// it (Animator.states, given by a prefab file), and a state without a trigger is the default one, entered when the animator
// is enabled; the state lasts its length and on exit calls its StateMachineBehaviours' OnStateExit, as the interface
// Show/Hide states do with AnimatorManager. A state's events, at their times, call their methods on the animator's object, as
// the events of a clip do. Parameters keep their values.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string stateName;
        public float normalizedTime { get; internal set; }
        public float length { get; internal set; }
        public bool IsName(string name) { return stateName == name; }
    }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }


    /// <summary>A state of an animator: the trigger that enters it, its name, its length and its behaviours' class names.</summary>
    [Serializable]
    public class AnimatorState
    {
        public string trigger;
        public string name;
        public float length = 0.5f;
        public List<string> behaviours = new List<string>();
        public List<AnimationEvent> events = new List<AnimationEvent>();
    }

    /// <summary>An event of a state's clip: the method called on the animator's object at that time of the state.</summary>
    [Serializable]
    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    public class Animator : Behaviour
    {
        static readonly List<Animator> playing = new List<Animator>();
        public List<AnimatorState> states = new List<AnimatorState>();
        public float speed = 1f;
        AnimatorState current;
        float stateTime;

        public void SetTrigger(string name)
        {
            AnimatorState next = states.FirstOrDefault(s => s.trigger == name);
            if (next != null) Enter(next);
        }
        internal void EnterDefaultState()
        {
            AnimatorState first = states.FirstOrDefault(s => string.IsNullOrEmpty(s.trigger));
            if (first != null) Enter(first);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            if (current == null) return new AnimatorStateInfo { normalizedTime = 1f };
            return Info(current);
        }

        AnimatorStateInfo Info(AnimatorState s)
        {
            return new AnimatorStateInfo { stateName = s.name, length = s.length, normalizedTime = s.length > 0f ? stateTime / s.length : 1f };
        }

        void Enter(AnimatorState next)
        {
            if (current != null) Exit();
            current = next;
            stateTime = 0f;
            if (!playing.Contains(this)) playing.Add(this);
        }

        void Exit()
        {
            AnimatorState done = current;
            current = null;
            AnimatorStateInfo info = Info(done);
            foreach (string b in done.behaviours)
            {
                StateMachineBehaviour behaviour = (StateMachineBehaviour)Activator.CreateInstance(Resources.FindType(b, typeof(StateMachineBehaviour)) ?? typeof(StateMachineBehaviour));
                try { behaviour.OnStateExit(this, info, 0); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        /// <summary>Moves the playing states on; called by the player loop each frame.</summary>
        internal static void Advance(float dt)
        {
            foreach (Animator a in playing.ToArray())
            {
                if (a.destroyed || a.current == null) { playing.Remove(a); continue; }
                if (!a.enabled || !a.gameObject.activeInHierarchy) continue;
                AnimatorState state = a.current;
                float before = a.stateTime;
                a.stateTime += dt * a.speed;
                foreach (AnimationEvent e in state.events.Where(e => e.time > before && e.time <= a.stateTime).ToArray()) a.SendMessage(e.functionName);
                if (a.current == state && a.stateTime >= state.length) { playing.Remove(a); a.Exit(); }
            }
        }
    }
}
