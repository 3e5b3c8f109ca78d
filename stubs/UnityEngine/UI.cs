// Stand-in for UnityEngine.UI and the UI parts of the engine: graphics keep their colour, text and
// fill; buttons their interactable state; canvas groups their alpha. Nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class CanvasGroup : Component
    {
        public float alpha = 1f;
        public bool interactable = true;
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public class Mesh : Object { }

    public struct UIVertex
    {
        public Vector3 position;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public float fillAmount = 1f;
        public int fillOrigin;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        /// <summary>
        /// Only this flag counts here; Unity also returns false when a parent CanvasGroup disallows
        /// interaction.
        /// </summary>
        public bool IsInteractable() => interactable;
    }

    public class Button : Selectable { }

    public class Shadow : MonoBehaviour { }

    public interface IMeshModifier
    {
        void ModifyMesh(Mesh mesh);
        void ModifyMesh(VertexHelper verts);
    }

    /// <summary>Holds a triangle-list stream of vertices and the indices that draw it.</summary>
    public class VertexHelper
    {
        readonly List<UIVertex> vertices = new List<UIVertex>();
        readonly List<int> indices = new List<int>();

        public VertexHelper(List<UIVertex> stream)
        {
            vertices.AddRange(stream);
            for (int i = 0; i < stream.Count; i++) indices.Add(i);
        }

        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            foreach (int i in indices) stream.Add(vertices[i]);
        }
        public void Clear()
        {
            vertices.Clear();
            indices.Clear();
        }
        public void AddUIVertexStream(List<UIVertex> verts, List<int> newIndices)
        {
            int start = vertices.Count;
            vertices.AddRange(verts);
            foreach (int i in newIndices) indices.Add(start + i);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    /// <summary>Records the scenes asked for; scenes have no content here.</summary>
    public static class SceneManager
    {
        public static readonly List<string> loaded = new List<string>();
        public static readonly List<string> unloaded = new List<string>();

        static SceneManager() { Host.Resetting += () => { loaded.Clear(); unloaded.Clear(); }; }

        /// <summary>
        /// Both overloads only record the scene: the mode is ignored and nothing is unloaded,
        /// whereas Unity's Single mode destroys the current scene's objects.
        /// </summary>
        public static void LoadScene(int buildIndex) => loaded.Add(buildIndex.ToString());
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => loaded.Add(sceneName);
        public static bool UnloadScene(string sceneName)
        {
            unloaded.Add(sceneName);
            return true;
        }
    }
}
