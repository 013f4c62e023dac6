// The start (not Unity): builds the older screens' mode menu, level "Menu", as the scene would hold it;
// OldScene holds the few ways the older scenes make their objects.
using Assets.Scripts.Behaviours;
using UnityEngine;
using UnityEngine.UI;

namespace FitnessRunPlayer
{
    public static class OldMenu
    {
        /// <summary>The mode buttons call MainMenu, the header's buttons Header; Touch draws its overlay.</summary>
        public static void Build()
        {
            GameObject canvas = OldScene.Canvas();
            OldScene.Add<Assets.Scripts.Behaviours.MainMenu>("MainMenu", canvas);
            OldScene.Add<Header>("Header", canvas);
            OldScene.Add<Assets.Scripts.Behaviours.Touch>("Touch", canvas);
            canvas.SetActive(true);
        }
    }

    public static class OldScene
    {
        /// <summary>The scene's canvas, inactive until its objects are made, as a scene loads.</summary>
        public static GameObject Canvas()
        {
            var canvas = new GameObject("CanvasForInteractions");
            canvas.SetActive(false);
            canvas.AddComponent<Canvas>();
            return canvas;
        }

        public static T Add<T>(string name, GameObject parent) where T : Component
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            return go.AddComponent<T>();
        }

        public static Text Text(string name, GameObject parent, string text)
        {
            Text label = Add<Text>(name, parent);
            label.text = text;
            return label;
        }

        /// <summary>A button with its image and its label as a child.</summary>
        public static Button Button(string name, GameObject parent, string label)
        {
            Button button = Add<Button>(name, parent);
            button.gameObject.AddComponent<Image>();
            Text(name + "Text", button.gameObject, label);
            return button;
        }

        public static GameObject Panel(string name, GameObject parent, float width, float height)
        {
            RectTransform panel = Add<RectTransform>(name, parent);
            panel.sizeDelta = new Vector2(width, height);
            return panel.gameObject;
        }
    }
}
