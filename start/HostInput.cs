using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Start
{
    /// <summary>
    /// The host's input, one command a line, applied on the engine's loop between frames from the first second on;
    /// end of input quits:
    ///   send &lt;object&gt; &lt;method&gt; [argument]   the native host's message to an object (CUserInterface's fn* calls);
    ///   click &lt;path&gt;                      the pointer over, then a click on, the active UI object at that path;
    ///   drag &lt;path&gt; &lt;x&gt; &lt;y&gt;             the pointer down on, and a drag from, the active UI object at that path to that
    ///                                     screen point over five frames, the button held, then let go there;
    ///   type &lt;path&gt; &lt;text&gt;               the InputField at that path gets the text, then its edit ends;
    ///   key &lt;KeyCode&gt;[+&lt;KeyCode&gt;…]        those keys held for one frame;
    ///   mouse &lt;x&gt; &lt;y&gt; down|drag|up        the mouse at that screen point, its left button pressed, held or let go;
    ///   wait &lt;seconds&gt;                    frames run that long before the next line;
    ///   show [path]                       the active objects under path (every root without one; a CanvasGroup faded
    ///                                     out hides its objects) as an indented tree with each Text's and UILabel's text,
    ///                                     Toggle's state, InputField's text and the embedded browser's page;
    ///   where &lt;path&gt;                      the screen point of that object's centre and its rectangle's size;
    ///   quit                              the window's close button: the program hears OnApplicationQuit and may keep
    ///                                     running (it asks to save a changed plan); the next lines then answer it.
    /// </summary>
    public sealed class HostInput
    {
        readonly BlockingCollection<string> lines = new BlockingCollection<string>();
        bool waiting;
        KeyCode[] heldKeys;

        /// <summary>
        /// True once the input ended.
        /// </summary>
        public bool Done { get; private set; }

        /// <summary>
        /// Reads standard input on its own thread and hands each line to the loop, one after the other.
        /// </summary>
        public void ReadLines()
        {
            // The first line waits one second, for the start-up's first requests to be answered.
            Engine.Post(() => Pause(1f));
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                lines.Add(line);
            }
            lines.Add(null);
        }

        // Runs on the loop: applies lines until one has to wait for frames.
        void Next()
        {
            if (heldKeys != null)
            {
                foreach (KeyCode key in heldKeys)
                {
                    Input.SetKey(key, false);
                }
                heldKeys = null;
            }
            string line;
            while (!Done && !waiting && lines.TryTake(out line))
            {
                if (line == null)
                {
                    Done = true;
                    break;
                }
                try
                {
                    Apply(line.Trim());
                }
                catch (Exception e)
                {
                    Console.WriteLine("host: " + line + ": " + e.Message);
                }
            }
            if (!Done && !waiting)
            {
                // Looks again next frame.
                Engine.Post(Next);
            }
        }

        void Apply(string line)
        {
            string[] words = line.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            string rest = words.Length > 1 ? words[1] : "";
            switch (words.Length > 0 ? words[0] : "")
            {
                case "":
                    break;
                case "send":
                    string[] send = rest.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
                    Find(send[0]).SendMessage(send[1], send.Length > 2 ? send[2] : null, SendMessageOptions.RequireReceiver);
                    break;
                case "click":
                    GameObject target = Find(rest);
                    PointerEventData pointer = new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left };
                    // The pointer first comes over the object and each object it sits in, as a mouse moving there.
                    for (Transform over = target.transform; over != null; over = over.parent)
                    {
                        ExecuteEvents.Execute(over.gameObject, pointer, ExecuteEvents.pointerEnterHandler);
                    }
                    ExecuteEvents.ExecuteHierarchy(target, pointer, ExecuteEvents.pointerDownHandler);
                    ExecuteEvents.ExecuteHierarchy(target, pointer, ExecuteEvents.pointerUpHandler);
                    ExecuteEvents.ExecuteHierarchy(target, pointer, ExecuteEvents.pointerClickHandler);
                    break;
                case "drag":
                    string[] drag = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    GameObject dragged = Find(drag[0]);
                    Vector2 from = Centre(dragged.transform);
                    PointerEventData held = new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left, position = from, pressPosition = from };
                    // The handlers read the mouse: it stays pressed there, as under a real drag.
                    Input.SetMousePosition(from);
                    Input.SetMouseButton(0, true);
                    held.pointerPress = ExecuteEvents.ExecuteHierarchy(dragged, held, ExecuteEvents.pointerDownHandler);
                    held.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(dragged);
                    ExecuteEvents.Execute(held.pointerDrag, held, ExecuteEvents.beginDragHandler);
                    held.dragging = true;
                    Drag(held, from, new Vector2(float.Parse(drag[1]), float.Parse(drag[2])), 1);
                    break;
                case "type":
                    string[] type = rest.Split(new[] { ' ' }, 2);
                    InputField field = Find(type[0]).GetComponent<InputField>();
                    field.text = type.Length > 1 ? type[1] : "";
                    field.onEndEdit.Invoke(field.text);
                    break;
                case "key":
                    heldKeys = rest.Split('+').Select(k => (KeyCode)Enum.Parse(typeof(KeyCode), k.Trim(), true)).ToArray();
                    foreach (KeyCode key in heldKeys)
                    {
                        Input.SetKey(key, true);
                    }
                    Pause(0f);
                    break;
                case "mouse":
                    string[] mouse = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    Input.SetMousePosition(new Vector3(float.Parse(mouse[0]), float.Parse(mouse[1]), 0f));
                    Input.SetMouseButton(0, mouse[2] != "up");
                    Pause(0f);
                    break;
                case "wheel":
                    Input.SetAxis("Mouse ScrollWheel", float.Parse(rest, System.Globalization.CultureInfo.InvariantCulture));
                    Pause(0f);
                    break;
                case "wait":
                    Pause(float.Parse(rest, System.Globalization.CultureInfo.InvariantCulture));
                    break;
                case "show":
                    StringBuilder text = new StringBuilder();
                    foreach (GameObject root in rest == "" ? Roots() : new[] { Find(rest) })
                    {
                        Show(root.transform, 0, text);
                    }
                    Console.Write(text);
                    break;
                case "where":
                    Vector3[] corners = new Vector3[4];
                    Vector3 centre = Centre(Find(rest).transform, corners);
                    Console.WriteLine("where " + rest + ": " + centre.x + " " + centre.y + " size " + (corners[2].x - corners[0].x) + " " + (corners[2].y - corners[0].y));
                    break;
                case "quit":
                    Application.Quit();
                    Pause(0f);
                    break;
                default:
                    Console.WriteLine("host: unknown command " + words[0]);
                    break;
            }
        }

        // Lets frames run for the given time (at least the current frame) before the next line.
        void Pause(float seconds)
        {
            waiting = true;
            float until = Time.time + seconds;
            Action check = null;
            check = () =>
            {
                if (Time.time >= until)
                {
                    waiting = false;
                    Next();
                }
                else
                {
                    Engine.Post(check);
                }
            };
            Engine.Post(check);
        }

        // Moves the dragged pointer a fifth of the way each frame over what lies there, then lets it go at the end.
        void Drag(PointerEventData held, Vector2 from, Vector2 to, int step)
        {
            waiting = true;
            Engine.Post(() =>
            {
                Vector2 at = from + (to - from) * (step / 5f);
                held.delta = at - held.position;
                held.position = at;
                Input.SetMousePosition(at);
                List<RaycastResult> hits = new List<RaycastResult>();
                EventSystem.current.RaycastAll(held, hits);
                held.pointerCurrentRaycast = hits.Count > 0 ? hits[0] : new RaycastResult();
                held.pointerEnter = held.pointerCurrentRaycast.gameObject;
                ExecuteEvents.Execute(held.pointerDrag, held, ExecuteEvents.dragHandler);
                if (step < 5)
                {
                    Drag(held, from, to, step + 1);
                    return;
                }
                Input.SetMouseButton(0, false);
                ExecuteEvents.Execute(held.pointerPress, held, ExecuteEvents.pointerUpHandler);
                ExecuteEvents.Execute(held.pointerDrag, held, ExecuteEvents.endDragHandler);
                waiting = false;
                Next();
            });
        }

        // The screen point of an object's centre (a UI object's rectangle's corners go into corners).
        static Vector3 Centre(Transform placed, Vector3[] corners = null)
        {
            RectTransform area = placed as RectTransform;
            if (area == null)
            {
                return placed.position;
            }
            corners = corners ?? new Vector3[4];
            area.GetWorldCorners(corners);
            return (corners[0] + corners[2]) / 2f;
        }

        static GameObject Find(string path)
        {
            GameObject found = GameObject.Find(path);
            if (found == null)
            {
                throw new ArgumentException("no active object at " + path);
            }
            return found;
        }

        // The active root objects of every loaded scene and of those kept across loads.
        static GameObject[] Roots()
        {
            return UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null).Select(t => t.gameObject).ToArray();
        }

        static void Show(Transform t, int depth, StringBuilder text)
        {
            CanvasGroup group = t.GetComponent<CanvasGroup>();
            if (!t.gameObject.activeInHierarchy || (group != null && group.alpha == 0f))
            {
                return;
            }
            text.Append(' ', depth * 2).Append(t.name);
            Text label = t.GetComponent<Text>();
            Toggle toggle = t.GetComponent<Toggle>();
            InputField field = t.GetComponent<InputField>();
            if (field != null)
            {
                text.Append(" [").Append(field.text).Append(']');
            }
            else if (label != null)
            {
                text.Append(" \"").Append(label.text).Append('"');
            }
            else if (t.GetComponent<UILabel>() != null)
            {
                // The 2D plan's labels (NGUI).
                text.Append(" \"").Append(t.GetComponent<UILabel>().text).Append('"');
            }
            if (toggle != null)
            {
                text.Append(toggle.isOn ? " (on)" : " (off)");
            }
            ZenFulcrum.EmbeddedBrowser.Browser browser = t.GetComponent<ZenFulcrum.EmbeddedBrowser.Browser>();
            if (browser != null)
            {
                text.Append(" <").Append(browser.Url).Append('>');
            }
            text.AppendLine();
            foreach (Transform child in t)
            {
                Show(child, depth + 1, text);
            }
        }
    }
}
