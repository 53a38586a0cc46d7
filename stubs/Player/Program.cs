// Stand-in for the Unity player (the host): boots ClientMain as the start scene would, runs frames, feeds clicks and text from standard input and prints the open panels.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

namespace Player
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--data" && i + 1 < args.Length)
                {
                    Application.persistentDataPath = Path.GetFullPath(args[++i]);
                }
            }
            string assets = FindAssets();
            if (assets != null)
            {
                Application.dataPath = assets;
            }
            Console.OutputEncoding = Encoding.UTF8;

            Boot();

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                if (!Run(line, Console.Out)) break;
            }
            return 0;
        }

        /// <summary>What Unity does when the start scene loads: its GameObject with the ClientMain behaviour.</summary>
        public static GameObject Boot()
        {
            GameObject go = new GameObject("ClientMain");
            go.AddComponent<ClientMain>();
            return go;
        }

        /// <summary>Runs one input line; false on quit.</summary>
        public static bool Run(string line, TextWriter output)
        {
            string[] parts = line.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            string command = parts[0];
            string rest = parts.Length > 1 ? parts[1].Trim() : string.Empty;
            switch (command)
            {
                case "frames":
                    int n;
                    if (!int.TryParse(rest, out n) || n < 0)
                    {
                        output.WriteLine("usage: frames N");
                        break;
                    }
                    PlayerLoop.Step(n);
                    break;
                case "click":
                    Click(rest, output);
                    break;
                case "press":
                case "release":
                    Press(rest, command == "press", output);
                    break;
                case "type":
                    Type(rest, output);
                    break;
                case "screen":
                    Screen(output);
                    break;
                case "quit":
                    return false;
                default:
                    output.WriteLine("unknown command: " + command + " (frames N, click NAME[#N], press NAME[#N], release NAME[#N], type NAME TEXT, screen, quit)");
                    break;
            }
            return !Application.quitRequested;
        }

        static void Click(string name, TextWriter output)
        {
            GameObject go = FindTarget(name);
            if (go == null)
            {
                // Else a button the immediate-mode GUI drew with that caption.
                if (GUI.Click(name))
                {
                    PlayerLoop.Step();
                    return;
                }
                output.WriteLine("no active object: " + name);
                return;
            }
            if (!UICamera.CanReceive(go) && UICamera.FindCameraForLayer(go.layer) == null)
            {
                if (!Tap(go)) output.WriteLine("not on screen: " + go.name);
                return;
            }
            if (!UICamera.Click(go))
            {
                output.WriteLine("not clickable: " + go.name);
                return;
            }
            PlayerLoop.Step();
        }

        /// <summary>
        /// A tap on an object no UI camera listens to, as a phone delivers it: the mouse at the object's point
        /// on the screen of the camera that draws it, Mouse0 down for a frame, then up for a frame. False when
        /// no camera shows it on the screen.
        /// </summary>
        public static bool Tap(GameObject go)
        {
            Collider col = go.GetComponent<Collider>();
            Vector3 point = col != null ? col.bounds.center : go.transform.position;
            Camera cam = null;
            Vector3 screen = Vector3.zero;
            foreach (GameObject root in PlayerLoop.Roots())
            {
                foreach (Camera c in root.GetComponentsInChildren<Camera>())
                {
                    if (!c.enabled || c.targetTexture != null || c.GetComponent<UICamera>() != null || (c.cullingMask & (1 << go.layer)) == 0) continue;
                    if (cam != null && c.depth <= cam.depth) continue;
                    Vector3 p = c.WorldToScreenPoint(point);
                    if (p.z <= 0f || p.x < 0f || p.y < 0f || p.x > UnityEngine.Screen.width || p.y > UnityEngine.Screen.height) continue;
                    cam = c;
                    screen = p;
                }
            }
            if (cam == null) return false;
            Input.mousePosition = new Vector3(screen.x, screen.y, 0f);
            Input.SetMouseButton(0, true);
            PlayerLoop.Step();
            Input.SetMouseButton(0, false);
            PlayerLoop.Step();
            return true;
        }

        /// <summary>The object held down by `press`, until `release`.</summary>
        static GameObject s_pressed;

        static void Press(string name, bool down, TextWriter output)
        {
            GameObject go = !down && s_pressed != null && Matches(s_pressed.name, s_pressed.name, name.Split('#')[0]) ? s_pressed : FindTarget(name);
            if (go == null)
            {
                output.WriteLine("no active object: " + name);
                return;
            }
            if (!UICamera.Press(go, down))
            {
                output.WriteLine("not clickable: " + go.name);
                return;
            }
            s_pressed = down ? go : null;
            PlayerLoop.Step();
        }

        static void Type(string rest, TextWriter output)
        {
            string[] parts = rest.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0)
            {
                output.WriteLine("usage: type NAME TEXT");
                return;
            }
            GameObject go = FindActive(parts[0], false, typeof(UIInput));
            UIInput input = go != null ? go.GetComponent<UIInput>() : null;
            if (input == null)
            {
                // Else a text field the immediate-mode GUI drew with that control name.
                if (GUI.Type(parts[0], parts.Length > 1 ? parts[1] : string.Empty))
                {
                    PlayerLoop.Step();
                    return;
                }
                output.WriteLine("no active input: " + parts[0]);
                return;
            }
            input.value = parts.Length > 1 ? parts[1] : string.Empty;
            input.Submit();
            PlayerLoop.Step();
        }

        // ---- finding objects ----

        /// <summary>What a tap on NAME or NAME#N lands on: that match, or the first object inside it NGUI's camera can hit.</summary>
        static GameObject FindTarget(string name)
        {
            int n = 1;
            int hash = name.LastIndexOf('#');
            if (hash > 0 && int.TryParse(name.Substring(hash + 1), out n) && n >= 1)
            {
                name = name.Substring(0, hash);
            }
            else
            {
                n = 1;
            }
            List<GameObject> found = FindAll(name, true);
            if (found.Count < n) return null;
            GameObject go = found[n - 1];
            if (!UICamera.CanReceive(go))
            {
                GameObject inside = FindReceiver(go.transform);
                if (inside != null) go = inside;
            }
            return go;
        }

        /// <summary>
        /// The active GameObject whose name is NAME, whose name without its "(Type)" prefix is NAME, or whose
        /// path ends with "/NAME". Objects NGUI's camera can hit come first when asked; then the first match
        /// in hierarchy order.
        /// </summary>
        static GameObject FindActive(string name, bool clickable, Type component = null)
        {
            List<GameObject> found = FindAll(name, clickable, component);
            return found.Count > 0 ? found[0] : null;
        }

        /// <summary>Every match, in the order FindActive takes them: the better ranked first, then hierarchy order.</summary>
        static List<GameObject> FindAll(string name, bool clickable, Type component = null)
        {
            List<GameObject> found = new List<GameObject>();
            foreach (GameObject root in PlayerLoop.Roots())
            {
                Collect(root.transform, root.name, name, found);
            }
            List<GameObject> ordered = new List<GameObject>();
            for (int rank = 4; rank >= 0; rank -= 2)
            {
                foreach (GameObject go in found)
                {
                    int own = 0;
                    if (component != null && go.GetComponent(component) != null) own += 2;
                    if (clickable && UICamera.CanReceive(go)) own += 2;
                    if (own == rank) ordered.Add(go);
                }
            }
            return ordered;
        }

        /// <summary>A tap on a region lands on the first object inside it that NGUI's camera can hit.</summary>
        static GameObject FindReceiver(Transform t)
        {
            for (int i = 0; i < t.childCount; i++)
            {
                Transform child = t.GetChild(i);
                if (!child.gameObject.activeInHierarchy) continue;
                if (UICamera.CanReceive(child.gameObject)) return child.gameObject;
                GameObject inside = FindReceiver(child);
                if (inside != null) return inside;
            }
            return null;
        }

        static void Collect(Transform t, string path, string name, List<GameObject> found)
        {
            if (!t.gameObject.activeInHierarchy) return;
            if (Matches(t.name, path, name)) found.Add(t.gameObject);
            for (int i = 0; i < t.childCount; i++)
            {
                Transform child = t.GetChild(i);
                Collect(child, path + "/" + child.name, name, found);
            }
        }

        static bool Matches(string objectName, string path, string name)
        {
            if (objectName == name) return true;
            if (objectName.StartsWith("(") && objectName.EndsWith(")" + name)) return true;
            return path.EndsWith("/" + name);
        }

        // ---- the screen ----

        /// <summary>Prints each open panel (an active UIPanel with no panel above it): name, visible labels, buttons.</summary>
        static void Screen(TextWriter output)
        {
            foreach (GameObject root in PlayerLoop.Roots())
            {
                FindPanels(root.transform, output);
            }
        }

        static void FindPanels(Transform t, TextWriter output)
        {
            if (!t.gameObject.activeInHierarchy) return;
            UIPanel panel = t.GetComponent<UIPanel>();
            if (panel != null && panel.enabled)
            {
                if (panel.alpha <= 0.01f) return;
                output.WriteLine("[" + t.name + "]");
                PrintContent(t, panel.alpha, output);
                return;
            }
            for (int i = 0; i < t.childCount; i++)
            {
                FindPanels(t.GetChild(i), output);
            }
        }

        static void PrintContent(Transform t, float alpha, TextWriter output)
        {
            for (int i = 0; i < t.childCount; i++)
            {
                Transform child = t.GetChild(i);
                if (!child.gameObject.activeInHierarchy) continue;
                float a = alpha;
                UIPanel inner = child.GetComponent<UIPanel>();
                if (inner != null && inner.enabled) a *= inner.alpha;
                if (a <= 0.01f) continue;

                UIButton button = child.GetComponent<UIButton>();
                if (button != null)
                {
                    // A button shows with the text of its own labels.
                    List<string> texts = new List<string>();
                    CollectTexts(child, a, texts);
                    output.WriteLine("  button " + child.name + (texts.Count > 0 ? ": " + string.Join(" / ", texts) : string.Empty)
                        + (button.isEnabled ? string.Empty : " (disabled)"));
                    continue;
                }
                string text = VisibleText(child, a);
                if (text != null)
                {
                    output.WriteLine("  label " + child.name + ": " + text);
                }
                PrintContent(child, a, output);
            }
        }

        static void CollectTexts(Transform t, float alpha, List<string> texts)
        {
            string text = VisibleText(t, alpha);
            if (text != null) texts.Add(text);
            for (int i = 0; i < t.childCount; i++)
            {
                Transform child = t.GetChild(i);
                if (child.gameObject.activeInHierarchy) CollectTexts(child, alpha, texts);
            }
        }

        /// <summary>The label's text when it is enabled, not transparent and not empty; else null.</summary>
        static string VisibleText(Transform t, float alpha)
        {
            UILabel label = t.GetComponent<UILabel>();
            if (label == null || !label.enabled || label.alpha * alpha <= 0.01f || string.IsNullOrEmpty(label.text)) return null;
            return label.text.Replace("\n", "\\n");
        }

        /// <summary>The repo's assets/ folder: walking up from the program's folder, then from the working folder.</summary>
        static string FindAssets()
        {
            foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
            {
                DirectoryInfo dir = new DirectoryInfo(start);
                while (dir != null)
                {
                    string candidate = Path.Combine(dir.FullName, "assets");
                    if (Directory.Exists(candidate) && Directory.Exists(Path.Combine(dir.FullName, "stubs"))) return candidate;
                    dir = dir.Parent;
                }
            }
            return null;
        }
    }
}
