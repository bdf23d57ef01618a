/*
 * Lets the Player look at and act on the UI the way a touch would. Describe walks each active root
 * canvas and its active children, printing for each object its path and what its enabled
 * components show. Find turns such a path back into an object by walking child names down from a
 * canvas with the first name. Touch sends pointer down, up and click to the object found, and
 * TypeInto sets an input field's text. Segment and Child number repeated sibling names the same
 * way, so a printed path finds the same object again.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Player
{
    /// <summary>
    /// The screen and the finger: lists what is shown under the canvases, clicks an object by its path (pointer
    /// down, up and click, sent the way a touch reaches the nearest handler), and types into an input field (its
    /// change and end-edit events). Paths run from the root canvas by object names; a repeated name among
    /// siblings gets "#2", "#3", ... after it.
    /// </summary>
    public sealed class ScreenCommands
    {
        /// <summary>
        /// Paths join names with '/', and Item#2 means the second sibling named Item.
        /// </summary>
        private const char Separator = '/';
        private const char Repeat = '#';

        private readonly TextWriter output;

        public ScreenCommands(TextWriter output)
        {
            this.output = output;
        }

        public void AddTo(Commands commands)
        {
            commands.Add("list", "list: the active objects under the canvas that show a text, a button, a toggle, a slider, a dropdown or an input field, by path", List);
            commands.Add("click", "click PATH: touches the object at PATH (pointer down, up, click), then runs a frame", Click);
            commands.Add("type", "type PATH TEXT: types TEXT into the input field at PATH (change and end-edit events), then runs a frame", Type);
        }

        /// <summary>The lines "list" prints: one for each active object that shows something or takes a touch.</summary>
        public static List<string> Describe()
        {
            var lines = new List<string>();
            foreach (var canvas in RootCanvases())
            {
                // Each root canvas is walked on its own; nested canvases appear as children of
                // their root.
                Describe(canvas.transform, canvas.name, lines);
            }
            return lines;
        }

        /// <summary>Touches the object at the path; the object that took the click, or null when none would.</summary>
        public static GameObject Touch(string path)
        {
            // With no active object at the path, nothing is sent.
            var target = Find(path);
            if (target == null)
            {
                return null;
            }
            // The pointer events need an event system, so one is created when none is current.
            var eventSystem = CurrentEventSystem();
            // The pointer is placed at the target's world position; nothing is hit-tested, and the
            // events go straight to the target.
            Vector2 where = target.transform.position;
            var pointer = new PointerEventData(eventSystem) { position = where, pressPosition = where, pointerPress = target };
            // ExecuteHierarchy goes up from the target to the first object that handles the event
            // and returns it, or null; a Text child of a Button sends pointer down to the Button.
            var pressed = ExecuteEvents.ExecuteHierarchy(target, pointer, ExecuteEvents.pointerDownHandler);
            // Pointer up goes to whatever took pointer down, or to the target when nothing did.
            ExecuteEvents.ExecuteHierarchy(pressed ?? target, pointer, ExecuteEvents.pointerUpHandler);
            // The click handler, found the same way, is the result, so null means no object on the
            // way up handles clicks.
            return ExecuteEvents.ExecuteHierarchy(target, pointer, ExecuteEvents.pointerClickHandler);
        }

        /// <summary>Types the text into the input field at the path; false when there is none there that takes it.</summary>
        public static bool TypeInto(string path, string text)
        {
            var target = Find(path);
            if (target == null)
            {
                return false;
            }
            // Only a field that is active, interactable and not read-only takes text; the legacy
            // InputField is tried before the TextMeshPro one.
            var field = target.GetComponent<InputField>();
            if (field != null && field.IsActive() && field.IsInteractable() && !field.readOnly)
            {
                field.ActivateInputField();
                // The text is set between activate and deactivate so the field raises its change
                // event; end-edit is then raised by hand with the final text.
                field.text = text;
                field.DeactivateInputField();
                field.onEndEdit.Invoke(field.text);
                return true;
            }
            var proField = target.GetComponent<TMP_InputField>();
            if (proField != null && proField.IsActive() && proField.IsInteractable() && !proField.readOnly)
            {
                proField.ActivateInputField();
                proField.text = text;
                proField.DeactivateInputField();
                proField.onEndEdit.Invoke(proField.text);
                return true;
            }
            return false;
        }

        /// <summary>The active object at the path from a root canvas, or null.</summary>
        public static GameObject Find(string path)
        {
            // Spaces and slashes at the ends are cut first, so " /Canvas/Play/ " reads as Canvas,
            // then Play.
            var names = path.Trim().Trim(Separator).Split(Separator);
            // Root canvases can share a name: each one is tried in turn, and the first with an
            // active object at the path wins.
            foreach (var canvas in RootCanvases())
            {
                if (names[0] != canvas.name)
                {
                    continue;
                }
                var current = canvas.transform;
                for (var i = 1; i < names.Length && current != null; i++)
                {
                    current = Child(current, names[i]);
                }
                // A child that is found but hidden, by itself or by a parent, counts as not found.
                if (current != null && current.gameObject.activeInHierarchy)
                {
                    return current.gameObject;
                }
            }
            return null;
        }

        private bool List(string[] arguments)
        {
            foreach (var line in Describe())
            {
                output.WriteLine(line);
            }
            return true;
        }

        private bool Click(string[] arguments)
        {
            // Run split the line on whitespace, so the path is rejoined with single spaces, and
            // names with one space between words still match.
            var path = string.Join(" ", arguments);
            if (Find(path) == null)
            {
                output.WriteLine("no active object at " + path);
                return true;
            }
            // Uses the nearest Selectable on the object or a parent; with none, the click counts
            // as interactable.
            var selectable = Find(path).GetComponentInParent<Selectable>();
            var interactable = selectable == null || selectable.IsInteractable();
            var handler = Touch(path);
            if (handler == null)
            {
                output.WriteLine("nothing there takes a click: " + path);
            }
            else
            {
                // Whether it took the click is seen before it: the click itself may turn the control off.
                output.WriteLine("clicked " + PathOf(handler.transform) + (interactable ? string.Empty : " (not interactable: nothing happens)"));
            }
            // A frame runs whatever happened, so the game handles the click before the next
            // command.
            return RunFrame();
        }

        private bool Type(string[] arguments)
        {
            // The longest run of leading words that names an active object becomes the path, and
            // the rest is the text. For "Canvas/Form/Name Field hello world", the path
            // "Canvas/Form/Name Field" wins if it exists, and "hello world" is typed.
            for (var split = arguments.Length; split > 0; split--)
            {
                var path = string.Join(" ", arguments, 0, split);
                if (Find(path) == null)
                {
                    continue;
                }
                // When every word belongs to the path, the text is empty.
                var text = string.Join(" ", arguments, split, arguments.Length - split);
                output.WriteLine(TypeInto(path, text) ? "typed into " + path : "no input field that takes text at " + path);
                return RunFrame();
            }
            output.WriteLine("no active object at the start of: " + string.Join(" ", arguments));
            return true;
        }

        private bool RunFrame()
        {
            FrameLoop.RunFrame();
            return !Application.QuitRequested;
        }

        private static void Describe(Transform current, string path, List<string> lines)
        {
            // An object that shows nothing prints no line, but its children are still walked.
            var shown = Shown(current.gameObject);
            if (shown.Length > 0)
            {
                lines.Add(path + shown);
            }
            for (var i = 0; i < current.childCount; i++)
            {
                var child = current.GetChild(i);
                // Only children that are active themselves are walked; the canvas they start from
                // is already active in the hierarchy, so every printed object is too.
                if (child.gameObject.activeSelf)
                {
                    Describe(child, path + Separator + Segment(child), lines);
                }
            }
        }

        /// <summary>What the object shows or takes, e.g. ` [button] "Play"`; empty when nothing.</summary>
        private static string Shown(GameObject target)
        {
            var parts = string.Empty;
            // Parts are added in the order of the components on the object; a disabled Behaviour
            // adds nothing.
            foreach (var component in target.GetComponents<Component>())
            {
                var behaviour = component as Behaviour;
                if (behaviour != null && !behaviour.enabled)
                {
                    continue;
                }
                if (component is Button)
                {
                    parts += ((Button)component).IsInteractable() ? " [button]" : " [button, not interactable]";
                }
                else if (component is Dropdown)
                {
                    var dropdown = (Dropdown)component;
                    // A value past the options, such as 2 with two options, prints a bare
                    // [dropdown] rather than reading an option.
                    parts += dropdown.value < dropdown.options.Count ? " [dropdown \"" + dropdown.options[dropdown.value].text + "\"]" : " [dropdown]";
                }
                else if (component is Toggle)
                {
                    parts += ((Toggle)component).isOn ? " [toggle on]" : " [toggle off]";
                }
                else if (component is Slider)
                {
                    // Slider values print with up to three decimals: 0.5 as 0.5 and 1/3 as 0.333.
                    parts += " [slider " + ((Slider)component).value.ToString("0.###", CultureInfo.InvariantCulture) + "]";
                }
                else if (component is InputField)
                {
                    parts += " [input \"" + ((InputField)component).text + "\"]";
                }
                else if (component is TMP_InputField)
                {
                    parts += " [input \"" + ((TMP_InputField)component).text + "\"]";
                }
                else if (component is Text && ((Text)component).text.Length > 0)
                {
                    // An empty Text or TMP_Text prints nothing, so a blank label adds no part.
                    parts += " \"" + ((Text)component).text + "\"";
                }
                else if (component is TMP_Text && ((TMP_Text)component).text.Length > 0)
                {
                    parts += " \"" + ((TMP_Text)component).text + "\"";
                }
            }
            return parts;
        }

        private static IEnumerable<Canvas> RootCanvases()
        {
            // FindObjectsOfType skips inactive objects, and nested canvases are left out here
            // because they are reached by walking their root.
            foreach (var canvas in UnityEngine.Object.FindObjectsOfType<Canvas>())
            {
                if (canvas.isRootCanvas && canvas.gameObject.activeInHierarchy)
                {
                    yield return canvas;
                }
            }
        }

        private static string Segment(Transform child)
        {
            var parent = child.parent;
            var repeat = 0;
            // Counts same-named siblings up to and including this one, inactive ones too, as Child
            // does: the third child named Item gives Item#3, while the first stays plain Item.
            for (var i = 0; i < parent.childCount; i++)
            {
                var sibling = parent.GetChild(i);
                if (sibling.name == child.name)
                {
                    repeat++;
                }
                if (sibling == child)
                {
                    break;
                }
            }
            return repeat > 1 ? child.name + Repeat + repeat : child.name;
        }

        private static Transform Child(Transform parent, string segment)
        {
            var name = segment;
            var wanted = 1;
            var mark = segment.LastIndexOf(Repeat);
            int number;
            // Because mark must be greater than 0, a name starting with # stays whole. LastIndexOf
            // makes A#1#2 mean the second child named A#1, and a suffix that is not a number
            // leaves the whole segment as the name.
            if (mark > 0 && int.TryParse(segment.Substring(mark + 1), out number))
            {
                name = segment.Substring(0, mark);
                wanted = number;
            }
            var seen = 0;
            for (var i = 0; i < parent.childCount; i++)
            {
                var child = parent.GetChild(i);
                if (child.name == name && ++seen == wanted)
                {
                    return child;
                }
            }
            // Null when fewer children share the name than asked for, such as Item#4 among three.
            return null;
        }

        private static string PathOf(Transform target)
        {
            // The top object's name is written plain, as Find compares canvas names; every object
            // below it gets its Segment.
            var path = target.parent == null ? target.name : Segment(target);
            for (var current = target.parent; current != null; current = current.parent)
            {
                path = (current.parent == null ? current.name : Segment(current)) + Separator + path;
            }
            return path;
        }

        private static EventSystem CurrentEventSystem()
        {
            return EventSystem.current != null ? EventSystem.current : new GameObject("EventSystem").AddComponent<EventSystem>();
        }
    }
}
