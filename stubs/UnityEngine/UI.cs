// Stand-in for Unity's UI (Text, Image, Button, AspectRatioFitter) and UnityEvents: only what the
// game calls. Clicking is the host's part: it calls Button.onClick.Invoke().
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveListener(UnityAction call) => listeners.Remove(call);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke() => listeners.ToList().ForEach(l => l());

        /// <summary>
        /// The copy that Instantiate gives: listeners that are methods of objects (what the builder
        /// wires, like Unity's persistent listeners) are bound to the copies; others are not copied.
        /// </summary>
        internal UnityEvent Rebind(Func<object, object> remap)
        {
            var copy = new UnityEvent();
            foreach (UnityAction l in listeners.Where(l => l.Target is Object))
                copy.listeners.Add((UnityAction)Delegate.CreateDelegate(typeof(UnityAction), remap(l.Target), l.Method));
            return copy;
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
        public string text = "";
    }

    public class Image : Graphic { }

    public class Button : Behaviour
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }

    public class AspectRatioFitter : Behaviour
    {
        public float aspectRatio = 1;
    }
}
