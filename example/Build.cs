/*
 * Each maker creates a GameObject, parents it with its local values kept, and adds the one
 * component it returns, so callers can set fields on that component straight away. Go makes a
 * plain object, and Mesh and Camera build on it. Ui makes one that carries a RectTransform, and
 * Rect, Label, Picture, Button and the array makers build on it. Sphere and Box add a collider to
 * an object that already exists.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Small makers for the scene's objects, as the editor would place them. Art is a blank
    /// placeholder: a renderer with a plain material, an image with no sprite.
    /// </summary>
    static class Build
    {
        public static GameObject Go(string name, Transform parent, Vector3 position = default(Vector3), bool active = true)
        {
            var go = new GameObject(name);
            // Passing false keeps local values, so the position set next is relative to the
            // parent; a null parent puts the object at the scene root.
            go.transform.SetParent(parent, false);
            go.transform.localPosition = position;
            // Activation comes last, after parenting, so an object made with active false stays
            // hidden until something else activates it.
            go.SetActive(active);
            return go;
        }

        public static GameObject Ui(string name, Transform parent, bool active = true)
        {
            // Giving RectTransform at construction makes the transform itself a RectTransform,
            // which the cast in Rect depends on.
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent, false);
            go.SetActive(active);
            return go;
        }

        public static RectTransform Rect(string name, Transform parent, bool active = true)
        {
            return (RectTransform)Ui(name, parent, active).transform;
        }

        public static Text Label(string name, Transform parent, string text = "", bool active = true)
        {
            var label = Ui(name, parent, active).AddComponent<Text>();
            label.text = text;
            return label;
        }

        public static Image Picture(string name, Transform parent, bool active = true)
        {
            return Ui(name, parent, active).AddComponent<Image>();
        }

        public static Image[] Pictures(string name, Transform parent, int count)
        {
            var images = new Image[count];
            // Names are numbered from 1, not 0: name "Dot " with count 3 gives "Dot 1", "Dot 2"
            // and "Dot 3".
            for (int i = 0; i < count; i++) images[i] = Picture(name + (i + 1), parent);
            return images;
        }

        public static Text[] Labels(string name, Transform parent, int count, string text)
        {
            var labels = new Text[count];
            // The text is a format string that gets the 1-based index, so "DAY {0}" gives "DAY 1",
            // "DAY 2" and so on; a text with no placeholder, such as "COLLECTED", repeats
            // unchanged on every label.
            for (int i = 0; i < count; i++) labels[i] = Label(name + (i + 1), parent, string.Format(text, i + 1));
            return labels;
        }

        /// <summary>A button with an image, and the listeners the scene wires to its click.</summary>
        public static Button Button(string name, Transform parent, bool active, params UnityAction[] onClick)
        {
            var go = Ui(name, parent, active);
            // Each button carries an Image, which GameScene later reads back with
            // GetComponent<Image>.
            go.AddComponent<Image>();
            var button = go.AddComponent<UnityEngine.UI.Button>();
            // Listeners are added in argument order, so they run in that order on a click; with no
            // arguments the button has none, and callers may add listeners later.
            foreach (var call in onClick) button.onClick.AddListener(call);
            return button;
        }

        public static MeshRenderer Mesh(string name, Transform parent, Vector3 position, Vector3 scale)
        {
            var go = Go(name, parent, position);
            go.transform.localScale = scale;
            return go.AddComponent<MeshRenderer>();
        }

        public static SphereCollider Sphere(GameObject go, float radius, bool trigger)
        {
            var sphere = go.AddComponent<SphereCollider>();
            sphere.radius = radius;
            sphere.isTrigger = trigger;
            return sphere;
        }

        public static BoxCollider Box(GameObject go, Vector3 size, bool trigger = false)
        {
            var box = go.AddComponent<BoxCollider>();
            box.size = size;
            box.isTrigger = trigger;
            return box;
        }

        public static Camera Camera(string name, Transform parent, Vector3 position, Vector3 euler, bool active)
        {
            var go = Go(name, parent, position, active);
            // The Euler angles are in degrees and form a local rotation, relative to the parent if
            // there is one.
            go.transform.localRotation = Quaternion.Euler(euler);
            return go.AddComponent<Camera>();
        }
    }
}
