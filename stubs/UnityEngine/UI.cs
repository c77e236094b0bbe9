// Stand-in for Unity's UI (UnityEngine.UI: components that keep their state, no layout and no drawing),
// UnityEngine.Events (persistent calls, as the Inspector sets them, are copied by Instantiate; runtime
// listeners are not), UnityEngine.EventSystems, UnityEngine.Audio (the mixer keeps the snapshot it was
// last moved to) and UnityEngine.SceneManagement (LoadScene names the scene and raises sceneLoaded).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public abstract class UnityEventBase
    {
        List<(Object target, string method, object argument)> persistent = new List<(Object, string, object)>();
        // What the Inspector sets: a call of target's method, with the argument if the method takes one.
        public void AddPersistentListener(Object target, string methodName, object argument = null) => persistent.Add((target, methodName, argument));
        internal UnityEventBase CopyPersistent(Func<object, object> remap)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType());
            copy.persistent = persistent.Select(p => ((Object)remap(p.target), p.method, remap(p.argument))).ToList();
            return copy;
        }
        protected void InvokePersistent()
        {
            foreach (var p in persistent.ToList())
            {
                var m = p.target.GetType().GetMethods().First(i => i.Name == p.method && i.GetParameters().Length == (p.argument == null ? 0 : 1));
                m.Invoke(p.target, p.argument == null ? null : new[] { p.argument });
            }
        }
    }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveListener(UnityAction call) => calls.Remove(call);
        public void Invoke() { InvokePersistent(); calls.ToList().ForEach(c => c()); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void Invoke(T0 arg0) { InvokePersistent(); calls.ToList().ForEach(c => c(arg0)); }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour { public Color color { get; set; } = Color.white; }
    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
        public bool preserveAspect { get; set; }
    }
    public class Text : Graphic
    {
        public string text { get; set; } = "";
        public bool supportRichText { get; set; } = true;
    }
    public class InputField : MonoBehaviour { public string text { get; set; } = ""; }
    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }
    public class ScrollRect : MonoBehaviour
    {
        public class ScrollRectEvent : UnityEvent<Vector2> { }
        Vector2 position;
        public RectTransform content { get; set; }
        public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();
        public float horizontalNormalizedPosition { get => position.x; set { position.x = value; onValueChanged.Invoke(position); } }
        public float verticalNormalizedPosition { get => position.y; set { position.y = value; onValueChanged.Invoke(position); } }
    }
    public class LayoutGroup : MonoBehaviour { public RectOffset padding { get; set; } = new RectOffset(); }
    public class HorizontalOrVerticalLayoutGroup : LayoutGroup { public float spacing { get; set; } }
    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
    public class ContentSizeFitter : MonoBehaviour { }
    public class ToggleGroup : MonoBehaviour { }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public class EventSystem : MonoBehaviour { public int pixelDragThreshold { get; set; } = 10; }
    public class BaseEventData { public BaseEventData(EventSystem eventSystem) { } }
    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public bool dragging { get; set; }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object { public AudioMixerSnapshot snapshot; }
    public class AudioMixerSnapshot : Object
    {
        public AudioMixer audioMixer;
        /// <summary>
        /// The mixer switches at once, ignoring timeToReach, whereas Unity blends to the snapshot
        /// over that many seconds.
        /// </summary>
        public void TransitionTo(float timeToReach) => audioMixer.snapshot = this;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }
    public struct Scene
    {
        public string name { get; internal set; }
        public GameObject[] GetRootGameObjects() => Host.objects.Where(o => o.transform.parent == null).ToArray();
    }
    public static class SceneManager
    {
        static Scene active;
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static Scene GetActiveScene() => active;
        public static void LoadScene(string sceneName)
        {
            // Objects already loaded stay and sceneLoaded is raised during this call, whereas
            // Unity unloads the previous scene's objects, except those kept by DontDestroyOnLoad,
            // and completes the load in the next frame.
            active = new Scene { name = sceneName };
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }
        internal static void Reset() { active = default; sceneLoaded = null; }
    }
}
