// Plain stand-in for the Unity engine (UnityEngine) on this machine, which cannot run Unity: Animator parameters and its idle state's behaviours (no animation).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class ScriptableObject : Object { }

    public struct AnimatorStateInfo { }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    // One idle state: a changed integer, a trigger or Play() leaves it, and the next frame the animator
    // comes back to it, calling OnStateEnter on the state's behaviours.
    public class Animator : Behaviour
    {
        [SerializeField] internal List<StateMachineBehaviour> m_Behaviours = new List<StateMachineBehaviour>();
        readonly Dictionary<string, int> m_ints = new Dictionary<string, int>();
        readonly Dictionary<string, bool> m_bools = new Dictionary<string, bool>();
        readonly HashSet<string> m_triggers = new HashSet<string>();
        bool m_away;
        int m_awayFrame;
        string m_state = "Idle";

        public int GetInteger(string name) => m_ints.TryGetValue(name, out int v) ? v : 0;

        public void SetInteger(string name, int value)
        {
            if (m_ints.TryGetValue(name, out int old) && old == value) return;
            m_ints[name] = value;
            Leave();
        }

        public bool GetBool(string name) => m_bools.TryGetValue(name, out bool v) && v;
        public void SetBool(string name, bool value) => m_bools[name] = value;

        public void SetTrigger(string name)
        {
            m_triggers.Add(name);
            Leave();
        }

        public void Play(string stateName)
        {
            m_state = stateName;
            Leave();
        }

        void Leave()
        {
            m_away = true;
            m_awayFrame = Time.s_frameCount;
        }

        internal static void StepAll()
        {
            foreach (Animator a in Engine.LiveBehaviours<Animator>())
            {
                if (!a.m_away || Time.s_frameCount <= a.m_awayFrame || !a.isActiveAndEnabled) continue;
                a.m_away = false;
                a.m_state = "Idle";
                a.m_triggers.Clear();
                foreach (StateMachineBehaviour b in a.m_Behaviours.ToArray())
                {
                    try
                    {
                        b.OnStateEnter(a, new AnimatorStateInfo(), 0);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
        }
    }
}
