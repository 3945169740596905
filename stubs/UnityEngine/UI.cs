// Stand-in for the Unity engine: UnityEngine.Events, UnityEngine.UI, UnityEngine.EventSystems and UnityEngine.SceneManagement.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveAllListeners() => listeners.Clear();
        /// <summary>
        /// An exception in one listener is printed, as the engine logs it, and the others still run.
        /// </summary>
        public void Invoke()
        {
            foreach (var call in listeners.ToList())
            {
                try
                {
                    call();
                }
                catch (System.Exception e)
                {
                    System.Console.WriteLine("Exception in a listener: " + e);
                }
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Slider : Behaviour
    {
        public float minValue;
        public float maxValue = 1;
        private float current;

        public float value { get => current; set => current = Mathf.Clamp(value, minValue, maxValue); }
    }

    public class InputField : Behaviour
    {
        public string text = string.Empty;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public static EventSystem current { get; private set; }

        private void OnEnable() => current = this;

        /// <summary>
        /// True when that finger lies inside the screen rect of an active button.
        /// </summary>
        public bool IsPointerOverGameObject(int pointerId) =>
            Host.touches.Where(t => t.fingerId == pointerId).Any(t => Host.components.OfType<UI.Button>()
                .Any(b => b.live && b.transform is RectTransform rect && rect.Contains(t.position)));
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        /// <summary>
        /// At the next frame every object not kept by DontDestroyOnLoad is destroyed and the scene is built.
        /// </summary>
        public static void LoadSceneAsync(int sceneBuildIndex) => Host.pendingScene = sceneBuildIndex;

        public static Scene GetActiveScene() => new Scene { buildIndex = Host.activeScene };
    }
}
