// Stand-in for Unity's scene loading (UnityEngine.SceneManagement): the host registers a builder for each scene.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly List<KeyValuePair<string, Action>> builders = new List<KeyValuePair<string, Action>>();
        static int active = -1;
        static int pending = -1;

        /// <summary>The host's part: what the build settings and the scene files would hold.</summary>
        public static void AddScene(string name, Action build)
        {
            builders.Add(new KeyValuePair<string, Action>(name, build));
        }

        public static Scene GetActiveScene()
        {
            return new Scene { buildIndex = active, name = active >= 0 ? builders[active].Key : "" };
        }

        /// <summary>Loads at the end of the frame, as Unity does.</summary>
        public static void LoadScene(int index)
        {
            if (index < 0 || index >= builders.Count) throw new ArgumentException("Scene " + index + " is not in the build settings");
            pending = index;
        }

        public static void LoadScene(string name)
        {
            LoadScene(builders.FindIndex(b => b.Key == name));
        }

        /// <summary>Every object of the scene goes; the new one is built; statics live on.</summary>
        internal static void LoadPending()
        {
            if (pending < 0) return;
            active = pending;
            pending = -1;
            PlayerLoop.DestroyAll();
            PlayerLoop.BeginLoading();
            try { builders[active].Value(); }
            finally { PlayerLoop.EndLoading(); }
        }
    }
}
