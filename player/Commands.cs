// The player's commands: press, drag, key, wait, orient, show, quit (see the README).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Player
{
    /// <summary>
    /// Turns text commands into simulated input and direct calls against the running scene, and
    /// prints echoes, listings and errors to the writer given to the constructor; each command that
    /// acts on the scene ends with EngineHost.Step, or EngineHost.Run for wait, so its effects
    /// happen before the next command is read.
    /// </summary>
    public class Commands
    {
        /// <summary>
        /// Receives the echoed commands, show listings and error lines; exceptions from the game's
        /// own methods go to Debug.LogError instead.
        /// </summary>
        private readonly TextWriter output;

        public Commands(TextWriter output)
        {
            this.output = output;
        }

        /// <summary>Runs one command line; false when the player should stop.</summary>
        public bool Run(string line)
        {
            List<string> words = Split(line);
            // Blank lines and lines whose first word starts with # are skipped without an echo and
            // keep the player running.
            if (words.Count == 0 || words[0].StartsWith("#"))
            {
                return true;
            }
            // The echo comes before the command runs, so any error line printed below follows its
            // command.
            output.WriteLine("> " + line.Trim());
            try
            {
                switch (words[0])
                {
                    // A missing argument makes words[1] throw ArgumentOutOfRangeException, which
                    // derives from ArgumentException, so the catch below prints it as an error
                    // rather than ending the player; bad numbers (FormatException) and unknown key
                    // or orientation names (Enum.Parse throws ArgumentException) are handled the
                    // same way.
                    case "press": Press(words[1], words.Count > 2 ? words[2] : null); break;
                    case "drag": Drag(words.Skip(1).ToList()); break;
                    case "key": Key(words[1]); break;
                    // Seconds are parsed with the invariant culture, so "0.5" reads the same
                    // whatever the machine's locale.
                    case "wait": EngineHost.Run(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
                    case "orient": Orient(words[1]); break;
                    case "show": Show(words.Count > 1 ? words[1] : null); break;
                    case "quit": return false;
                    default: output.WriteLine("unknown command: " + words[0]); break;
                }
            }
            catch (Exception e) when (e is ArgumentException || e is FormatException || e is InvalidOperationException)
            {
                output.WriteLine("error: " + e.Message);
            }
            // Errors and unknown commands still return true; only quit stops the reading loop.
            return true;
        }

        /// <summary>
        /// Splits on whitespace, with double quotes grouping words: press "A B.Go" 3 gives press, A
        /// B.Go and 3. Quote marks are dropped, and "" alone yields an empty word because the quote
        /// sets any.
        /// </summary>
        private static List<string> Split(string line)
        {
            var words = new List<string>();
            var current = new StringBuilder();
            bool quoted = false, any = false;
            foreach (char c in line.Trim())
            {
                if (c == '"')
                {
                    quoted = !quoted;
                    any = true;
                }
                else if (char.IsWhiteSpace(c) && !quoted)
                {
                    // any keeps runs of spaces from producing empty words.
                    if (any)
                    {
                        words.Add(current.ToString());
                    }
                    current.Clear();
                    any = false;
                }
                else
                {
                    current.Append(c);
                    any = true;
                }
            }
            if (any)
            {
                words.Add(current.ToString());
            }
            return words;
        }

        /// <summary>What a UI button bound to Type.Method does: the method called on the active instance.</summary>
        private void Press(string target, string arg)
        {
            // The target is Type.Method with an optional #k on the type: "Cell#2.OnTap" gives type
            // Cell, index 2 and method OnTap. Without a dot, Substring(0, -1) throws
            // ArgumentOutOfRangeException, which Run reports as an error.
            int dot = target.LastIndexOf('.');
            string typeName = target.Substring(0, dot);
            string methodName = target.Substring(dot + 1);
            int index = 0;
            int hash = typeName.IndexOf('#');
            if (hash >= 0)
            {
                index = int.Parse(typeName.Substring(hash + 1), CultureInfo.InvariantCulture);
                typeName = typeName.Substring(0, hash);
            }
            // Candidates are enabled behaviours whose simple class name matches, taken in the
            // hierarchy order of ActiveObjects, so #k counts from 0 in that order.
            List<MonoBehaviour> found = ActiveObjects()
                .SelectMany(o => o.GetComponents<MonoBehaviour>())
                .Where(b => b.GetType().Name == typeName && b.enabled)
                .ToList();
            if (index >= found.Count)
            {
                throw new ArgumentException("no active " + typeName + (index > 0 ? "#" + index : ""));
            }
            MonoBehaviour behaviour = found[index];
            // Picks the first method with that name that takes no parameter when no arg is given,
            // or exactly one parameter when one is; it may be public or not, and overloads with
            // the same count are not told apart.
            MethodInfo method = behaviour.GetType()
                .GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == (arg == null ? 0 : 1));
            if (method == null)
            {
                throw new ArgumentException("no method " + target + (arg == null ? "()" : "(arg)"));
            }
            // The single argument is converted to the parameter's type with the invariant culture,
            // e.g. "3" to the int 3 for an int parameter.
            object[] values = arg == null ? new object[0] : new[] { Convert.ChangeType(arg, method.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
            try
            {
                object result = method.Invoke(behaviour, values);
                // Invoking a method that returns IEnumerator only creates the coroutine, so it is
                // started on the same behaviour to run over the following frames.
                if (result is System.Collections.IEnumerator routine)
                {
                    behaviour.StartCoroutine(routine);
                }
            }
            catch (TargetInvocationException e)
            {
                // An exception thrown inside the game method is logged and not rethrown, so no
                // "error:" line is printed and the script carries on.
                Debug.LogError("exception: " + e.InnerException);
            }
            EngineHost.Step();
        }

        /// <summary>Finger down on the first object, moved over the others, lifted; one object is a tap.</summary>
        private void Drag(List<string> names)
        {
            List<GameObject> objects = names.Select(Find).ToList();
            // A single UI object is clicked directly instead of dragged; a single non-UI object
            // falls through and gets a press and a release at the same point over two frames.
            if (objects.Count == 1 && IsUi(objects[0]))
            {
                Tap(objects[0]);
                return;
            }
            Vector2 point = ScreenPoint(objects[0]);
            // Each SetPointer is followed by a Step, so the game sees the press, each move and the
            // release on separate frames; the release reuses the last point.
            EngineHost.SetPointer(point, true);
            EngineHost.Step();
            foreach (GameObject next in objects.Skip(1))
            {
                point = ScreenPoint(next);
                EngineHost.SetPointer(point, true);
                EngineHost.Step();
            }
            EngineHost.SetPointer(point, false);
            EngineHost.Step();
        }

        private static bool IsUi(GameObject target)
        {
            // Any object without a Collider2D also counts as UI, so only collider objects that
            // have neither a Button nor a click handler are dragged.
            return target.GetComponent<Button>() != null || target.GetComponent<IPointerClickHandler>() != null
                || target.GetComponent<Collider2D>() == null;
        }

        private static void Tap(GameObject target)
        {
            // The event is built without an EventSystem and carries only the object's screen
            // position.
            var data = new PointerEventData(null) { position = ScreenPoint(target) };
            // Handlers are called directly rather than through a raycast, so an object covered by
            // others still gets the tap.
            foreach (IPointerClickHandler handler in target.GetComponents<IPointerClickHandler>())
            {
                handler.OnPointerClick(data);
            }
            Button button = target.GetComponent<Button>();
            // onClick is fired only for a Button that is both enabled and interactable.
            if (button != null && button.enabled && button.interactable)
            {
                button.onClick.Invoke();
            }
            EngineHost.Step();
        }

        private static Vector2 ScreenPoint(GameObject target)
        {
            // Projects the world position through Camera.main and drops the depth.
            Vector3 point = Camera.main.WorldToScreenPoint(target.transform.position);
            return new Vector2(point.x, point.y);
        }

        private void Key(string name)
        {
            // The name is parsed into a KeyCode ignoring case, e.g. "escape" gives KeyCode.Escape,
            // and handed to EngineHost.ReleaseKey before one frame runs.
            EngineHost.ReleaseKey((KeyCode)Enum.Parse(typeof(KeyCode), name, true));
            EngineHost.Step();
        }

        private static void Orient(string name)
        {
            // The name is parsed into a ScreenOrientation ignoring case, e.g. "portrait".
            EngineHost.SetOrientation((ScreenOrientation)Enum.Parse(typeof(ScreenOrientation), name, true));
            EngineHost.Step();
        }

        /// <summary>The active objects in hierarchy order, hidden helpers left out.</summary>
        private static IEnumerable<GameObject> ActiveObjects()
        {
            // ToList takes a snapshot of the roots, so roots created while a caller is still
            // enumerating this lazy sequence do not change the outer iteration.
            foreach (GameObject root in EngineHost.Roots.ToList())
            {
                // Null roots, inactive roots and roots hidden from the hierarchy are skipped
                // together with all their children.
                if (root != null && root.activeInHierarchy && (root.hideFlags & HideFlags.HideInHierarchy) == 0)
                {
                    foreach (GameObject o in Walk(root))
                    {
                        yield return o;
                    }
                }
            }
        }

        private static IEnumerable<GameObject> Walk(GameObject parent)
        {
            // Depth-first with the parent before its children; a child whose activeSelf is false
            // is left out with its whole subtree, while the parent passed in is not checked.
            yield return parent;
            foreach (Transform child in parent.transform)
            {
                if (child.gameObject.activeSelf)
                {
                    foreach (GameObject o in Walk(child.gameObject))
                    {
                        yield return o;
                    }
                }
            }
        }

        private static string PathOf(GameObject o)
        {
            // Builds the slash-joined path from the root down, e.g. Canvas/Panel/Button.
            string path = o.name;
            for (Transform t = o.transform.parent; t != null; t = t.parent)
            {
                path = t.name + "/" + path;
            }
            return path;
        }

        /// <summary>An active object by name or by the end of its path; name#k is the k-th (from 0).</summary>
        private static GameObject Find(string name)
        {
            int index = 0;
            int hash = name.LastIndexOf('#');
            if (hash >= 0)
            {
                index = int.Parse(name.Substring(hash + 1), CultureInfo.InvariantCulture);
                name = name.Substring(0, hash);
            }
            // Matches an exact name or a path ending in "/" plus the name, so "Panel/Button" finds
            // Canvas/Panel/Button; index skips earlier matches in hierarchy order, so "Cell#1" is
            // the second Cell.
            GameObject found = ActiveObjects().Where(o => o.name == name || PathOf(o).EndsWith("/" + name)).Skip(index).FirstOrDefault();
            if (found == null)
            {
                throw new ArgumentException("no active object " + name);
            }
            return found;
        }

        /// <summary>Prints the active objects (under name) with their game components, colours and text; the named object with its place.</summary>
        private void Show(string name)
        {
            // With a name, lists that object and its active subtree; without one, every active
            // object.
            IEnumerable<GameObject> objects = name == null ? ActiveObjects() : Walk(Find(name));
            output.WriteLine("scene " + EngineHost.ActiveScene);
            // named holds only for the first object printed, so position and scale appear for the
            // named object and not for its descendants.
            bool named = name != null;
            foreach (GameObject o in objects)
            {
                var line = new StringBuilder(PathOf(o));
                if (named)
                {
                    // The named object's place in its parent.
                    Transform t = o.transform;
                    // Prints local x and y with up to two decimals and only the x scale, e.g. " at
                    // (12.5, -3) scale 1".
                    line.Append(string.Format(CultureInfo.InvariantCulture, " at ({0:0.##}, {1:0.##}) scale {2:0.##}", t.localPosition.x, t.localPosition.y, t.localScale.x));
                    named = false;
                }
                foreach (MonoBehaviour b in o.GetComponents<MonoBehaviour>())
                {
                    // Only components from the game's own assembly are listed, by class name in
                    // brackets; engine parts show up only through the colour and text checks
                    // below.
                    if (b.GetType().Assembly == typeof(Define).Assembly)
                    {
                        line.Append(" [" + b.GetType().Name + "]");
                    }
                }
                SpriteRenderer sprite = o.GetComponent<SpriteRenderer>();
                if (sprite != null)
                {
                    // A disabled sprite prints (off) instead of its colour.
                    line.Append(sprite.enabled ? Hex(sprite.color) : " (off)");
                }
                Image image = o.GetComponent<Image>();
                // An Image tinted plain white is left out.
                if (image != null && image.color != Color.white)
                {
                    line.Append(Hex(image.color));
                }
                GradientQuad quad = o.GetComponent<GradientQuad>();
                if (quad != null)
                {
                    line.Append(Hex(quad.topColor));
                }
                Text text = o.GetComponent<Text>();
                if (text != null && !string.IsNullOrEmpty(text.text))
                {
                    // Newlines are escaped so that each object stays on one output line.
                    line.Append(" \"" + text.text.Replace("\n", "\\n") + "\"");
                }
                output.WriteLine(line.ToString());
            }
        }

        private static string Hex(Color32 c)
        {
            // The Color argument is converted to Color32 bytes and alpha is dropped: Color.red
            // prints " #FF0000".
            return string.Format(" #{0:X2}{1:X2}{2:X2}", c.r, c.g, c.b);
        }
    }
}
