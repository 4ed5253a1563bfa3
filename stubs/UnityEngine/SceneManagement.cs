// Stand-in for UnityEngine.SceneManagement: scenes are not files; the host registers how each scene's root
// objects are made (Engine.RegisterScene) and an asynchronous load activates it a few frames later.
using System;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal float m_Progress;
        internal bool m_IsDone;

        public float progress => m_Progress;
        public bool isDone => m_IsDone;
        public bool allowSceneActivation { get; set; } = true;
    }
}

namespace UnityEngine.SceneManagement
{
    internal sealed class AsyncOperationLoad : AsyncOperation
    {
        internal string m_Scene;
    }

    public static class SceneManager
    {
        /// <summary>Loading reaches 0.9 over three frames; the scene is activated at the first frame after
        /// allowSceneActivation is true, as Unity does.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperationLoad op = new AsyncOperationLoad { m_Scene = sceneName };
            Engine.s_PendingLoad = op;
            return op;
        }

        internal static void ProcessPendingLoad()
        {
            AsyncOperationLoad op = Engine.s_PendingLoad;
            if (op == null) return;
            if (op.m_Progress < 0.9f)
            {
                op.m_Progress = Math.Min(0.9f, op.m_Progress + 0.3f);
                return;
            }
            if (!op.allowSceneActivation) return;
            Engine.s_PendingLoad = null;
            Engine.LoadScene(op.m_Scene);
            op.m_Progress = 1f;
            op.m_IsDone = true;
        }
    }
}
