// Plain stand-in for the Unity engine (UnityEngine) on this machine, which cannot run Unity: Animator parameters and its idle state's behaviours (no animation).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo { }

    public abstract class StateMachineBehaviour : Object
    {
        public abstract void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex);
    }

    // One idle state: a changed integer leaves it, and the next frame the animator
    // comes back to it, calling OnStateEnter on the state's behaviours.
    public class Animator : Behaviour
    {
        [SerializeField] internal List<StateMachineBehaviour> m_Behaviours = new List<StateMachineBehaviour>();
        readonly Dictionary<string, int> m_ints = new Dictionary<string, int>();
        bool m_away;
        int m_awayFrame;

        public int GetInteger(string name) => m_ints.TryGetValue(name, out int v) ? v : 0;

        public void SetInteger(string name, int value)
        {
            if (m_ints.TryGetValue(name, out int old) && old == value) return;
            m_ints[name] = value;
            m_away = true;
            m_awayFrame = Time.s_frameCount;
        }

        internal static void StepAll()
        {
            foreach (Animator a in Engine.LiveBehaviours<Animator>())
            {
                if (!a.m_away || Time.s_frameCount <= a.m_awayFrame || !a.isActiveAndEnabled) continue;
                a.m_away = false;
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
