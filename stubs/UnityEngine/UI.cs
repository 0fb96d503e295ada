// Stand-in for the Unity engine: UI components, events, the event system, scene management and
// the ad service (never ready). Not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class ScrollRect : Behaviour
    {
        public float horizontalNormalizedPosition;
    }

    public class Button : Behaviour
    {
    }

    // Fires onValueChanged when the value changes.
    public class Toggle : Behaviour
    {
        bool _isOn;
        public Events.UnityEvent<bool> onValueChanged = new Events.UnityEvent<bool>();

        public bool isOn
        {
            get { return _isOn; }
            set
            {
                if (_isOn == value)
                    return;
                _isOn = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent<T>
    {
        readonly List<Action<T>> calls = new List<Action<T>>();
        public void AddListener(Action<T> call) { calls.Add(call); }
        public void Invoke(T value) { calls.ForEach(c => c(value)); }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current { get; } = new EventSystem();
        // Set by the host: the pointers over a UI element, -1 for the mouse and finger ids for touches.
        public readonly HashSet<int> pointersOverUI = new HashSet<int>();
        public bool IsPointerOverGameObject(int pointerId = -1) { return pointersOverUI.Contains(pointerId); }
    }
}

namespace UnityEngine.SceneManagement
{
    // The scripts only import this namespace; one scene is all there is here.
    public static class SceneManager
    {
    }
}

namespace UnityEngine.Advertisements
{
    // No ad service here: an ad is never ready.
    public static class Advertisement
    {
        public static bool IsReady() { return false; }
        public static void Show() { }
    }
}
