// Stand-in for the Unity engine's UI: texts, images, sliders and buttons, with only the members that
// src/ calls. Written from src/'s calls, not the engine's code.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Slider : Behaviour
    {
        public float value;
    }

    public struct ColorBlock
    {
        public Color normalColor, highlightedColor, pressedColor;
        public static ColorBlock defaultColorBlock => new ColorBlock { normalColor = Color.white, highlightedColor = Color.white, pressedColor = Color.white };
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public ColorBlock colors = ColorBlock.defaultColorBlock;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            readonly List<Action> listeners = new List<Action>();
            public void AddListener(Action call) => listeners.Add(call);
            public void Invoke()
            {
                foreach (var call in listeners.ToArray())
                    try { call(); } catch (Exception e) { Engine.Report(e); }
            }
        }
    }
}
