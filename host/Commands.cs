/*
 * Runs text commands that turn into held input, direct UI calls or a printed screen, and returns
 * whatever text the host should print. hold and mouse fill the Input sets before their frames and
 * empty them afterwards, so a key or button counts as held only during those frames. click, type
 * and toggle act inside one Engine.RunFrame callback on the first active object with the given
 * name. show runs no frame; it prints the scene, the camera, the active panels, each active UI
 * object that has visible content, and a character grid built from sprite names through Legend.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The user's commands, one a line. Every command but show runs one frame.
    /// </summary>
    public static class Commands
    {
        /// <summary>
        /// Keys are sprite names, which for tiles are the TileTheme field names that Assets.Theme
        /// gives its sprites; any sprite name not listed prints as '?'.
        /// </summary>
        private static readonly Dictionary<string, char> Legend = new Dictionary<string, char>
        {
            { "Empty", '.' }, { "Full", '#' }, { "End", 'E' }, { "Button", '_' }, { "Button_Pressed", '=' },
            { "DoorV", '|' }, { "DoorV_Open", '/' }, { "DoorH", '-' }, { "DoorH_Open", '~' },
            { "Breakable", '%' }, { "Boulder", 'O' }, { "Gem", '*' }, { "Player", '@' }, { "Enemy", 'X' }
        };

        /// <summary>
        /// Runs one command line and returns what it prints.
        /// </summary>
        public static string Run(string line)
        {
            // A blank or all-space line has no words, so it prints nothing and runs no frame.
            List<string> words = Split(line);
            if (words.Count == 0)
            {
                return "";
            }
            string message = "";
            switch (words[0])
            {
                case "show":
                    return Show();
                case "hold":
                    // A numeric last word is the frame count: "hold RightArrow 5" holds the arrow
                    // for 5 frames, and "hold 3" runs 3 frames with nothing held; a count of 0 or
                    // below runs no frame.
                    int frames = 1;
                    if (int.TryParse(words[words.Count - 1], out int count))
                    {
                        frames = count;
                        words.RemoveAt(words.Count - 1);
                    }
                    for (int i = 1; i < words.Count; i++)
                    {
                        if (!Enum.TryParse(words[i], out KeyCode key))
                        {
                            return "Unknown key: " + words[i] + "\n";
                        }
                        Input.HeldKeys.Add(key);
                    }
                    for (int i = 0; i < frames; i++)
                    {
                        Engine.RunFrame();
                    }
                    // Release comes only after every frame, so the keys stay held for the whole
                    // count.
                    Input.Release();
                    return "";
                case "wait":
                    // A count that is not a number makes int.Parse throw out of Run.
                    int waits = words.Count > 1 ? int.Parse(words[1]) : 1;
                    for (int i = 0; i < waits; i++)
                    {
                        Engine.RunFrame();
                    }
                    return "";
                case "mouse":
                    Camera main = Camera.main;
                    if (words.Count < 4 || main == null)
                    {
                        return "Usage: mouse X Y left|right\n";
                    }
                    // X and Y are world cells mapped through the current camera; with the camera
                    // at (0, 0), cell (2, 1) becomes screen point (704, 392).
                    Input.mousePosition = main.WorldToScreenPoint(new Vector3(int.Parse(words[1]), int.Parse(words[2]), 0));
                    // Only "right" selects button 1; any other word presses the left button, for
                    // this one frame.
                    Input.HeldMouseButtons[words[3] == "right" ? 1 : 0] = true;
                    Engine.RunFrame();
                    Input.Release();
                    return "";
                case "click":
                    // The callback writes its result into message, which is returned once RunFrame
                    // has finished.
                    Engine.RunFrame(() => message = Click(words));
                    return message;
                case "type":
                    // The words after the object name are joined with single spaces, so type
                    // SaveNameField "my level" enters my level; with no text, an empty string is
                    // typed.
                    Engine.RunFrame(() => message = Find<InputField>(words, field => field.Type(words.Count > 2 ? string.Join(" ", words.GetRange(2, words.Count - 2)) : "")));
                    return message;
                case "toggle":
                    Engine.RunFrame(() => message = Find<Toggle>(words, toggle => toggle.Flip()));
                    return message;
            }
            return "Unknown command: " + words[0] + "\n";
        }

        /// <summary>
        /// Words split on spaces; a word in double quotes may hold spaces.
        /// </summary>
        private static List<string> Split(string line)
        {
            List<string> words = new List<string>();
            StringBuilder word = null;
            bool quoted = false;
            // Only the space character splits words; tabs are kept inside words.
            foreach (char c in line.Trim())
            {
                if (c == '"')
                {
                    // The quote characters themselves are dropped, and a quote begins a word even
                    // if nothing follows it, so "" yields one empty word; a"b c"d yields the
                    // single word ab cd, and an unclosed quote runs to the end of the line.
                    quoted = !quoted;
                    word = word ?? new StringBuilder();
                }
                else if (c == ' ' && !quoted)
                {
                    if (word != null)
                    {
                        words.Add(word.ToString());
                    }
                    // Clearing word means runs of spaces add no empty words.
                    word = null;
                }
                else
                {
                    word = (word ?? new StringBuilder()).Append(c);
                }
            }
            if (word != null)
            {
                words.Add(word.ToString());
            }
            return words;
        }

        /// <summary>
        /// Calls METHOD, with ARG as its one string or int parameter, on the component of the
        /// active object named OBJECT that has it, as a UI button does.
        /// </summary>
        private static string Click(List<string> words)
        {
            if (words.Count < 3)
            {
                return "Usage: click OBJECT METHOD [ARG]\n";
            }
            bool hasArg = words.Count > 3;
            // A numeric ARG first looks for an int overload; otherwise a string one, and with no
            // ARG a parameterless one.
            bool isInt = hasArg && int.TryParse(words[3], out _);
            foreach (GameObject gameObject in Active(words[1]))
            {
                foreach (MonoBehaviour behaviour in gameObject.GetComponents<MonoBehaviour>())
                {
                    // GetMethod with a type list only sees public methods, so private handlers
                    // cannot be clicked.
                    MethodInfo method = behaviour.GetType().GetMethod(words[2], hasArg ? new[] { isInt ? typeof(int) : typeof(string) } : Type.EmptyTypes);
                    // A numeric ARG falls back to a string overload, so click X Load 3 calls
                    // Load("3") when there is no Load(int).
                    if (method == null && isInt)
                    {
                        method = behaviour.GetType().GetMethod(words[2], new[] { typeof(string) });
                    }
                    if (method != null)
                    {
                        // The argument is parsed as int only when the chosen method takes an int;
                        // otherwise the raw word is passed.
                        object arg = method.GetParameters().Length == 0 ? null : method.GetParameters()[0].ParameterType == typeof(int) ? int.Parse(words[3]) : words[3];
                        Engine.Guard(() => method.Invoke(behaviour, arg == null ? null : new[] { arg }));
                        // Only the first match is called, taking objects in Engine.Objects order
                        // and then components in order.
                        return "";
                    }
                }
            }
            return "No active " + words[1] + " has " + words[2] + "\n";
        }

        private static string Find<T>(List<string> words, Action<T> act) where T : Component
        {
            // Without an object name this looks for an object named "", which usually gives the
            // "No active object" message.
            foreach (GameObject gameObject in Active(words.Count > 1 ? words[1] : ""))
            {
                // The object's own component wins, then a depth-first search of its children; only
                // the first object that has one is acted on.
                T found = InChildren<T>(gameObject.transform);
                if (found != null)
                {
                    act(found);
                    return "";
                }
            }
            return "No active " + (words.Count > 1 ? words[1] : "object") + " has a " + typeof(T).Name + "\n";
        }

        private static T InChildren<T>(Transform transform) where T : Component
        {
            // Checks itself first, then each child subtree in order, and stops at the first hit;
            // children are searched whether or not they are active.
            T found = transform.GetComponent<T>();
            for (int i = 0; i < transform.childCount && found == null; i++)
            {
                found = InChildren<T>(transform.GetChild(i));
            }
            return found;
        }

        private static List<GameObject> Active(string name)
        {
            // Names must match exactly, and objects under an inactive parent are left out.
            return Engine.Objects().FindAll(o => o.name == name && o.activeInHierarchy);
        }

        /// <summary>
        /// The scene, the camera, the active panels, the active UI and the level grid.
        /// </summary>
        public static string Show()
        {
            StringBuilder screen = new StringBuilder();
            screen.AppendLine("Scene: " + Engine.SceneName);
            Camera main = Camera.main;
            // With no active camera, the camera line reads (0.00, 0.00).
            Vector3 camera = main != null ? main.transform.position : Vector3.zero;
            // The invariant culture keeps the decimal point a dot on every locale.
            screen.AppendLine(string.Format(CultureInfo.InvariantCulture, "Camera: ({0:0.00}, {1:0.00})", camera.x, camera.y));
            List<string> panels = new List<string>();
            foreach (GameObject panel in Scenes.Panels)
            {
                // Null entries are skipped, and only active panels are printed, in the order
                // Scenes.Build made them.
                if (panel != null && panel.activeInHierarchy)
                {
                    panels.Add(panel.name);
                }
            }
            screen.AppendLine("Panels: " + string.Join(", ", panels));
            foreach (GameObject gameObject in Engine.Objects())
            {
                // Starting from roots and recursing prints each object once, parents before
                // children.
                if (gameObject.transform.parent == null)
                {
                    ShowUi(gameObject.transform, screen);
                }
            }
            ShowGrid(screen);
            return screen.ToString();
        }

        private static void ShowUi(Transform transform, StringBuilder screen)
        {
            // An inactive object hides its whole subtree.
            if (!transform.gameObject.activeInHierarchy)
            {
                return;
            }
            string content = "";
            Text text = transform.GetComponent<Text>();
            if (text != null && text.enabled && text.text != "")
            {
                content += " \"" + text.text + "\"";
            }
            InputField field = transform.GetComponent<InputField>();
            if (field != null)
            {
                content += " [" + field.text + "]";
            }
            Toggle toggle = transform.GetComponent<Toggle>();
            if (toggle != null)
            {
                content += toggle.isOn ? " [x]" : " [ ]";
            }
            Image image = transform.GetComponent<Image>();
            if (image != null && image.enabled && image.sprite != null)
            {
                content += " <" + image.sprite.name + ">";
            }
            if (transform.GetComponent<Button>() != null)
            {
                content += " (button)";
            }
            // The colour is printed only when some channel is below 1, so plain white prints none
            // and alpha is ignored; (1, 0.5, 0) rounds 127.5 to the even 128 and prints #FF8000.
            if (image != null && image.enabled && (image.color.r < 1 || image.color.g < 1 || image.color.b < 1))
            {
                content += string.Format(" #{0:X2}{1:X2}{2:X2}", (int)Math.Round(image.color.r * 255), (int)Math.Round(image.color.g * 255), (int)Math.Round(image.color.b * 255));
            }
            if (content != "")
            {
                // Only the direct parent's name is prefixed, as in BaseMenu/DownloadButton.
                string parent = transform.parent != null ? transform.parent.name + "/" : "";
                screen.AppendLine("  " + parent + transform.name + ":" + content);
            }
            for (int i = 0; i < transform.childCount; i++)
            {
                ShowUi(transform.GetChild(i), screen);
            }
        }

        /// <summary>
        /// One character a tile by its sprite, the nearest to the camera on top; the top row first.
        /// </summary>
        private static void ShowGrid(StringBuilder screen)
        {
            Dictionary<(int, int), (float z, char c)> cells = new Dictionary<(int, int), (float, char)>();
            int minX = int.MaxValue, minY = int.MaxValue, maxX = int.MinValue, maxY = int.MinValue;
            foreach (GameObject gameObject in Engine.Objects())
            {
                SpriteRenderer renderer = gameObject.GetComponent<SpriteRenderer>();
                if (renderer == null || renderer.sprite == null || !gameObject.activeInHierarchy)
                {
                    continue;
                }
                Vector3 position = gameObject.transform.position;
                (int, int) cell = ((int)Math.Floor(position.x + 0.5f), (int)Math.Floor(position.y + 0.5f));
                // The smaller z wins, since the camera sits at negative z; on equal z the first
                // object drawn keeps the cell.
                if (!cells.TryGetValue(cell, out var drawn) || position.z < drawn.z)
                {
                    cells[cell] = (position.z, Legend.TryGetValue(renderer.sprite.name, out char c) ? c : '?');
                }
                // The bounds count every sprite, including ones hidden under another, so the grid
                // spans all drawn cells.
                minX = Math.Min(minX, cell.Item1);
                maxX = Math.Max(maxX, cell.Item1);
                minY = Math.Min(minY, cell.Item2);
                maxY = Math.Max(maxY, cell.Item2);
            }
            // With no active sprites the Grid section is left out entirely.
            if (cells.Count == 0)
            {
                return;
            }
            screen.AppendLine("Grid:");
            for (int y = maxY; y >= minY; y--)
            {
                // Rows are labelled with y, right-aligned in four characters, so the columns line
                // up below the axis.
                StringBuilder row = new StringBuilder(y.ToString().PadLeft(4) + " ");
                for (int x = minX; x <= maxX; x++)
                {
                    row.Append(cells.TryGetValue((x, y), out var drawn) ? drawn.c : ' ');
                }
                screen.AppendLine(row.ToString());
            }
            StringBuilder axis = new StringBuilder("     ");
            for (int x = minX; x <= maxX; x++)
            {
                // Each column shows the last digit of x, and the double modulo keeps negatives in
                // 0 to 9: x -3 shows 7 and x 12 shows 2.
                axis.Append((char)('0' + ((x % 10) + 10) % 10));
            }
            screen.AppendLine(axis.ToString());
        }
    }
}
