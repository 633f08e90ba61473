// Plain stand-in for the Unity engine (UnityEngine) on this machine, which cannot run Unity: coroutines and yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class WaitForSeconds
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame { }

    public sealed class Coroutine
    {
        enum Wait { None, NextFrame, Seconds, EndOfFrame, Routine }

        readonly MonoBehaviour m_owner;
        internal readonly string m_methodName;
        readonly IEnumerator m_routine;
        readonly List<Coroutine> m_waiters = new List<Coroutine>();
        Wait m_wait;
        double m_until;
        int m_frame;
        Coroutine m_waitOn;
        internal bool m_done;

        Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            m_owner = owner;
            m_routine = routine;
            m_methodName = methodName;
        }

        // Runs at once up to the first yield.
        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!owner.IsAlive || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(owner, routine, methodName);
            owner.m_coroutines.Add(c);
            Engine.coroutines.Add(c);
            c.Step();
            return c;
        }

        internal void Stop()
        {
            if (m_done) return;
            m_done = true;
            m_owner.m_coroutines.Remove(this);
        }

        void Step()
        {
            m_wait = Wait.None;
            while (!m_done)
            {
                bool more;
                try
                {
                    more = m_routine.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish();
                    return;
                }
                if (m_done) return;
                if (!more)
                {
                    Finish();
                    return;
                }
                m_frame = Time.s_frameCount;
                switch (m_routine.Current)
                {
                    case WaitForSeconds w:
                        m_wait = Wait.Seconds;
                        m_until = Time.s_time + w.m_Seconds;
                        return;
                    case WaitForEndOfFrame _:
                        m_wait = Wait.EndOfFrame;
                        if (Engine.inEndOfFrame) m_frame++;
                        return;
                    case Coroutine c:
                        if (c.m_done) continue;
                        m_wait = Wait.Routine;
                        m_waitOn = c;
                        c.m_waiters.Add(this);
                        return;
                    default:
                        // Any other yielded value, a nested IEnumerator included, only waits one
                        // frame here, and a yielded IEnumerator is never run, unlike Unity, which
                        // runs a yielded IEnumerator as a nested coroutine and waits for it to
                        // finish.
                        m_wait = Wait.NextFrame;
                        return;
                }
            }
        }

        void Finish()
        {
            Stop();
            foreach (Coroutine w in m_waiters.ToArray())
                if (!w.m_done && w.m_wait == Wait.Routine && w.m_waitOn == this)
                    w.Step();
            m_waiters.Clear();
        }

        // The frame's coroutine phase: yield null, WaitForSeconds, stopped awaited routines.
        internal void ResumeInFrame()
        {
            if (m_done || Time.s_frameCount <= m_frame && m_wait != Wait.Routine) return;
            switch (m_wait)
            {
                case Wait.NextFrame: break;
                case Wait.Seconds: if (Time.s_time < m_until - 1e-6) return; break;
                case Wait.Routine: if (!m_waitOn.m_done) return; break;
                default: return;
            }
            Step();
        }

        internal void ResumeAtEndOfFrame()
        {
            if (!m_done && m_wait == Wait.EndOfFrame && Time.s_frameCount >= m_frame) Step();
        }
    }
}
