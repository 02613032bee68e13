using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Example
{
    /// <summary>
    /// What Unity's player does for the game: loads the scenes, runs the frames, turns the player's
    /// typed touches into taps and joystick drags, and shows the screen as text.
    /// </summary>
    public static class Host
    {
        public const float FrameSeconds = 0.02f;

        static bool registered;
        static Vector2? touch;

        /// <summary>Starts the player: scene 0, which loads the game scene.</summary>
        public static void Boot()
        {
            if (!registered)
            {
                SceneManager.AddScene("Title", () => new GameObject("Loader").AddComponent<LoadSceneOnStart>().SceneName = "Game");
                SceneManager.AddScene("Game", GameScene.Build);
                registered = true;
            }
            touch = null;
            SceneManager.LoadScene(0);
            Frames(3);
        }

        /// <summary>Runs one typed line and answers with the screen after it.</summary>
        public static string Run(string line)
        {
            string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return Screen();
            string arg = words.Length > 1 ? words[1].Trim() : "";
            switch (words[0])
            {
                case "tap": return Tap(arg) + Screen();
                case "drag": Drag(Number(arg)); Frames(1); return Screen();
                case "release": Release(); Frames(1); return Screen();
                case "wait": Frames((int)Math.Round(Number(arg) / FrameSeconds)); return Screen();
                default: return "commands: tap NAME, drag X, release, wait SECONDS\n";
            }
        }

        static float Number(string text)
        {
            return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float value) ? value : 0f;
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++) PlayerLoop.RunFrame(FrameSeconds);
        }

        static string Tap(string name)
        {
            var buttons = Object.FindObjectsOfType<Button>().Where(b => b.name == name && b.enabled).ToList();
            if (buttons.Count == 0) return "no button " + name + "\n";
            if (!buttons[0].interactable) return "button " + name + " is off\n";
            buttons[0].onClick.Invoke();
            // A scene load ends the frame; its Start comes with the next one.
            Frames(2);
            return "";
        }

        /// <summary>A finger on the joystick, X pixels sideways from where it touched.</summary>
        static void Drag(float x)
        {
            var joystick = Object.FindObjectOfType<Joystick>();
            if (joystick == null) return;
            if (touch == null)
            {
                touch = (Vector2)joystick.background.position;
                joystick.OnPointerDown(new PointerEventData(null) { position = touch.Value });
            }
            joystick.OnDrag(new PointerEventData(null) { position = touch.Value + new Vector2(x, 0) });
        }

        static void Release()
        {
            var joystick = Object.FindObjectOfType<Joystick>();
            if (joystick != null && touch != null) joystick.OnPointerUp(new PointerEventData(null) { position = touch.Value });
            touch = null;
        }

        /// <summary>Every visible Text, the active buttons, and the world: game state, ball, next platform.</summary>
        public static string Screen()
        {
            var text = new StringBuilder();
            foreach (var label in Object.FindObjectsOfType<Text>().Where(Visible))
                text.Append(label.name).Append(": ").Append(label.text.Replace("\n", " ").Trim()).Append('\n');
            var buttons = Object.FindObjectsOfType<Button>().Where(b => b.enabled).Select(b => b.interactable ? b.name : b.name + " (off)");
            text.Append("buttons: ").Append(string.Join(", ", buttons)).Append('\n');
            text.Append(World()).Append('\n');
            return text.ToString();
        }

        /// <summary>Shown, with some text, not faded out or shrunk to nothing.</summary>
        static bool Visible(Text label)
        {
            return label.enabled && label.text.Trim() != "" && label.color.a > 0 && label.transform.lossyScale.x != 0;
        }

        static string World()
        {
            var gm = Object.FindObjectOfType<GameManager>();
            if (gm == null) return "world: loading";
            Vector3 ball = gm.CurrentPlayer.Body.transform.position;
            string next = gm.level.IsComplete(ball) ? "none" : Format(gm.level.GetFirstPlatform().transform.position.x) + " " + Format(gm.level.GetFirstPlatform().transform.position.z);
            return "world: " + gm.CurrentGameState + " ball " + Format(ball.x) + " " + Format(ball.y) + " " + Format(ball.z) + " next " + next;
        }

        static string Format(float value) { return value.ToString("F2", CultureInfo.InvariantCulture); }
    }
}
