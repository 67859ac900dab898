// Stand-in for Unity's UI and event packages (UnityEngine.UI, UnityEngine.EventSystems,
// UnityEngine.Events) and for UnityEngine.SceneManagement. UI elements are hit-tested by Engine's
// pointer pass through their RectTransform; nothing is drawn.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI
{
    /// <summary>
    /// Plain data that the pointer pass and the tests read. In this stub a Slider keeps a set value
    /// clamped to minValue..maxValue with no events or whole-number snapping, and LoadScene waits
    /// for the frame's end.
    /// </summary>
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Slider : Behaviour
    {
        public float minValue = 0, maxValue = 1;
        float current;

        public float value
        {
            get => current;
            set => current = Mathf.Clamp01((value - minValue) / (maxValue - minValue)) * (maxValue - minValue) + minValue;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (var call in listeners.ToList())
                call();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Engine.SceneData data;

        public int buildIndex => data.index;
        public GameObject[] GetRootGameObjects() => data.roots.ToArray();
    }

    public static class SceneManager
    {
        /// <summary>Carried out at the end of the frame; several calls before then load once.</summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.RequestLoad(sceneBuildIndex);

        public static Scene GetActiveScene() => new Scene { data = Engine.Active };
    }
}
