// Stand-in for the engine's UI, events and scene loading; not the engine itself.
// Host only: UnityEvent.AddCall, Button.onClick (the host runs it only when the button is interactable) and Slider.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    // Calls kept as the inspector stores them: a target, a method name and an optional argument.
    [Serializable]
    public class UnityEvent
    {
        [Serializable]
        private class PersistentCall
        {
            public Object target;
            public string methodName;
            public object argument;
        }

        private List<PersistentCall> calls = new List<PersistentCall>();

        public void AddCall(Object target, string methodName, object argument = null)
        {
            calls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument });
        }

        public void Invoke()
        {
            Invoke(null);
        }

        // A call with no argument of its own gets the dynamic value, as a slider's value.
        internal void Invoke(object dynamicValue)
        {
            foreach (PersistentCall call in calls)
            {
                Engine.Call(call.target, call.methodName, call.argument ?? dynamicValue);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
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

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Takes effect at the end of the frame.
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.pendingScene = sceneBuildIndex;
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public float fillAmount = 1f;
        public Color color = Color.white;
    }

    public class RawImage : Behaviour
    {
        public Texture mainTexture;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();

        public Image image
        {
            get { return GetComponent<Image>(); }
        }
    }

    public class Slider : Behaviour
    {
        public float minValue;
        public float maxValue = 1f;
        public UnityEvent onValueChanged = new UnityEvent();
        private float current;

        public float value
        {
            get { return current; }
            set
            {
                current = Math.Clamp(value, minValue, maxValue);
                onValueChanged.Invoke(current);
            }
        }
    }
}
