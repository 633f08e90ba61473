// Plain stand-in for the Unity engine (UnityEngine) on this machine, which cannot run Unity: Camera projection and renderer visibility (nothing is drawn).
using System;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1 }

    public sealed class Camera : Behaviour
    {
        public int cullingMask = -1;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        // Field of view 60 degrees, far plane 1000.
        static readonly float s_focal = Screen.height * 0.5f / (float)Math.Tan(60f * Mathf.Deg2Rad * 0.5f);

        // The first active, enabled camera tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.s_objects)
                    if (go.tag == "MainCamera" && go.IsAlive && go.m_inScene && go.activeInHierarchy)
                        foreach (Component c in go.m_components)
                            if (c is Camera cam && cam.enabled && cam.IsAlive) return cam;
                return null;
            }
        }

        // Point in the camera's space (z = depth in front of it).
        Vector3 ToView(Vector3 world) => Quaternion.Inverse(transform.rotation) * (world - transform.position);

        // Perspective projection onto the 1280x720 screen, origin bottom left; z is the depth.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = ToView(position);
            float f = s_focal / (v.z == 0f ? 1e-5f : v.z);
            return new Vector3(Screen.width * 0.5f + v.x * f, Screen.height * 0.5f + v.y * f, v.z);
        }

        internal bool Sees(Vector3 world)
        {
            Vector3 v = ToView(world);
            if (v.z <= 0f || v.z > 1000f) return false;
            float halfH = v.z * Screen.height * 0.5f / s_focal;
            float halfW = halfH * Screen.width / Screen.height;
            return Math.Abs(v.y) <= halfH && Math.Abs(v.x) <= halfW;
        }
    }

    public class MeshRenderer : Component
    {
        bool m_visible;

        // After LateUpdate: a live renderer whose position lies in the main camera's view is visible;
        // changes send OnBecameVisible / OnBecameInvisible to the object's scripts.
        internal static void UpdateVisibility()
        {
            Camera cam = Camera.main;
            foreach (MeshRenderer r in Engine.LiveBehaviours<MeshRenderer>())
            {
                bool live = r.gameObject.activeInHierarchy;
                bool vis = live && cam != null && cam.Sees(r.transform.position);
                if (vis == r.m_visible) continue;
                r.m_visible = vis;
                if (!live) continue;
                foreach (Component c in r.gameObject.m_components.ToArray())
                    if (c is MonoBehaviour mb && mb.IsAlive && mb.m_awake)
                        Engine.Send(mb, vis ? "OnBecameVisible" : "OnBecameInvisible");
            }
        }
    }
}
