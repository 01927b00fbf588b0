// The engine stand-in's own host API (not Unity's): what a program or a test uses to drive the stand-in —
// run frames, set the screen and the frame's input, send the app-pause message, list the scene, start over.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class EngineHost
    {
        // Destroys every object (without messages) and clears the caches, the clock, the input and the screen.
        public static void Reset()
        {
            PlayerLoop.Clear();
            Resources.Clear();
            Time.Reset();
            Input.Clear();
            Screen.Reset();
            Application.targetFrameRate = -1;
        }

        // One frame of dt seconds (see PlayerLoop.cs for its order); the input set before it is cleared after it.
        public static void Step(float dt = 1f / 60f) => PlayerLoop.Step(dt);

        public static void RunFrames(int n, float dt = 1f / 60f)
        {
            for (int i = 0; i < n; i++)
                PlayerLoop.Step(dt);
        }

        // Input for the next frame.
        public static void SetTouches(params Touch[] touches) => Input.s_Touches = (Touch[])touches.Clone();

        public static void KeyUp(KeyCode key) => Input.s_KeysUp.Add(key);

        public static void MouseButtonUp(int button) => Input.s_MouseUp.Add(button);

        // OnApplicationPause(paused) to every enabled behaviour active in the scene.
        public static void ApplicationPause(bool paused) => PlayerLoop.SendApplicationPause(paused);

        // The scene's root objects, in the order they were made.
        public static GameObject[] AllGameObjects =>
            PlayerLoop.live.Where(g => !g.m_Destroyed && g.transform.m_Parent == null).ToArray();

        // Exceptions thrown by messages and coroutines since the last Reset (each was also logged).
        public static IReadOnlyList<Exception> Exceptions => PlayerLoop.exceptions;
    }
}
