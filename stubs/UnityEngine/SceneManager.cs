// Stand-in for UnityEngine.SceneManagement: scenes are builders the host registers by build index.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        static readonly List<KeyValuePair<int, AsyncOperation>> pending = new List<KeyValuePair<int, AsyncOperation>>();

        public static void SetBuilder(int index, Action build)
        {
            builders[index] = build;
        }

        /// <summary>Destroys the scene's roots that DontDestroyOnLoad didn't keep, then builds scene index.</summary>
        public static void LoadScene(int index)
        {
            EngineLoop.LoadScene(builders[index]);
        }

        public static AsyncOperation LoadSceneAsync(int index)
        {
            var operation = new AsyncOperation { started = Time.time };
            pending.Add(new KeyValuePair<int, AsyncOperation>(index, operation));
            return operation;
        }

        // Loading takes half a second; progress then stops at 0.9 until activation is allowed.
        internal static void Process()
        {
            foreach (var entry in pending.ToArray())
            {
                if (entry.Value.progress >= 0.9f && entry.Value.allowSceneActivation)
                {
                    pending.Remove(entry);
                    LoadScene(entry.Key);
                    entry.Value.progress = 1f;
                    entry.Value.isDone = true;
                }
                else
                {
                    entry.Value.progress = Mathf.Min(0.9f, (Time.time - entry.Value.started) / 0.5f * 0.9f);
                }
            }
        }

        internal static void Clear()
        {
            builders.Clear();
            pending.Clear();
        }
    }
}
