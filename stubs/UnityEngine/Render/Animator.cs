// Stand-in for UnityEngine (Unity is not here): Animator, its controller asset and the clips the controller
// holds by name. A clip is plain keyframes: (joint path below the Animator's object, time, local Euler angles).
// An enabled Animator on an active object plays the state set by Play once a frame, after Update and the
// coroutines (PlayerLoop.Step): each joint gets the Euler angles between its two keys around the clip time
// (linear); past the last key a clip holds it, or starts over if it loops. Missing joints are skipped.
// Playing another state first puts back the joints the last one turned (write defaults); the defaults are
// taken again once the Animator has been off.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        RuntimeAnimatorController m_Controller;
        AnimationClip m_Clip;
        float m_Time;
        readonly Dictionary<Transform, Quaternion> m_Defaults = new Dictionary<Transform, Quaternion>();

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get => m_Controller;
            set { m_Controller = value; m_Clip = null; }
        }

        public float speed { get; set; } = 1f;

        // The controller's clip of that name, from its start.
        public void Play(string stateName)
        {
            m_Clip = null;
            m_Time = 0f;
            foreach (KeyValuePair<Transform, Quaternion> d in m_Defaults)
                d.Key.localRotation = d.Value;
            if (m_Controller?.animationClips == null)
                return;
            foreach (AnimationClip c in m_Controller.animationClips)
                if (c != null && c.name == stateName)
                    m_Clip = c;
            if (m_Clip == null)
                Debug.LogWarning("Animator.Play: no state '" + stateName + "' in " + m_Controller.name);
        }

        internal static void UpdateAll(float dt)
        {
            foreach (GameObject go in PlayerLoop.live.ToArray())
                foreach (Component c in go.m_Components.ToArray())
                    if (c is Animator off && !off.enabled)
                        off.m_Defaults.Clear();
                    else if (c is Animator a && a.enabled && !a.m_Destroyed && a.m_Clip != null && go.activeInHierarchy)
                        a.Evaluate(dt);
        }

        void Evaluate(float dt)
        {
            m_Time += dt * speed;
            float len = m_Clip.length;
            float t = m_Clip.isLooping && len > 0f ? m_Time % len : Mathf.Min(m_Time, len);
            foreach (IGrouping<string, AnimationClip.Key> track in m_Clip.keys.GroupBy(k => k.path))
            {
                Transform joint = Find(track.Key);
                if (joint == null)
                    continue;
                if (!m_Defaults.ContainsKey(joint))
                    m_Defaults[joint] = joint.localRotation;
                AnimationClip.Key a = track.LastOrDefault(k => k.time <= t) ?? track.First();
                AnimationClip.Key b = track.FirstOrDefault(k => k.time >= t) ?? a;
                float w = b.time > a.time ? (t - a.time) / (b.time - a.time) : 0f;
                joint.localRotation = Quaternion.Euler(Vector3.Lerp(a.euler, b.euler, w));
            }
        }

        Transform Find(string path)
        {
            Transform node = transform;
            foreach (string part in path.Split('/'))
            {
                node = node.m_Children.Find(c => c.name == part);
                if (node == null)
                    return null;
            }
            return node;
        }
    }

    public class RuntimeAnimatorController : Object
    {
        // the states: one clip each, played by name
        public AnimationClip[] animationClips { get; set; }
    }

    public class AnimationClip : Object
    {
        [Serializable]
        public class Key
        {
            public string path;
            public float time;
            public Vector3 euler;
        }

        // in time order for each path
        public Key[] keys { get; set; } = new Key[0];
        public bool isLooping { get; set; }

        public float length
        {
            get
            {
                float l = 0f;
                foreach (Key k in keys)
                    l = Mathf.Max(l, k.time);
                return l;
            }
        }
    }
}
