// The host's part that is not Unity API: what the Unity editor or player does around the scripts. Tests
// and the example use it to reset the world, make prefabs, run frames, give input (keys, axes, mouse,
// the joysticks plugged in), load build indices and read the cursor image set.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        public const float FrameTime = 1f / 60f;

        public static bool QuitRequested => Application.quitRequested;

        public static IReadOnlyList<string> OpenedUrls => Application.openedUrls;

        public static void Reset()
        {
            foreach (Type t in typeof(EngineHost).Assembly.GetTypes())
            {
                MethodInfo reset = t.GetMethod("ResetState", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public, Type.EmptyTypes);
                reset?.Invoke(null, null);
            }
        }

        public static GameObject Prefab(string name)
        {
            var prefab = new GameObject(name);
            prefab.prefab = true;
            return prefab;
        }

        public static void Step(float deltaTime = FrameTime) { Engine.Frame(deltaTime); }

        public static void Frames(int count, float deltaTime = FrameTime)
        {
            for (int i = 0; i < count; i++) Step(deltaTime);
        }

        public static void Seconds(float seconds, float deltaTime = FrameTime) { Frames(Mathf.CeilToInt(seconds / deltaTime - 0.001f), deltaTime); }

        public static void Hold(KeyCode key) { Input.held.Add(key); }

        public static void Release(KeyCode key) { Input.held.Remove(key); }

        public static void Press(KeyCode key)
        {
            Hold(key);
            Step();
            Release(key);
        }

        public static void HoldButton(string name) { Input.heldButtons.Add(name); }

        public static void ReleaseButton(string name) { Input.heldButtons.Remove(name); }

        public static void SetAxis(string name, float value) { Input.axes[name] = value; }

        public static void MoveMouse(Vector3 position) { Input.mousePosition = position; }

        public static void SetJoysticks(params string[] names) { Input.joystickNames = names; }

        public static Texture2D CursorTexture => Cursor.texture;

        public static void QueueKeyEvent(KeyCode key) { Engine.guiEvents.Enqueue(new Event { type = EventType.KeyDown, keyCode = key }); }

        public static void QueueMouseEvent(int button) { Engine.guiEvents.Enqueue(new Event { type = EventType.MouseDown, button = button }); }

        public static void LoadScene(int buildIndex)
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene(buildIndex);
            UnityEngine.SceneManagement.SceneManager.ApplyPendingLoad();
        }
    }
}
