// Stand-in for the host program that runs the game (the Unity player): it loads the first scene (the
// "UI Root (2D)/Camera/Anchor/Panel" nodes, Panel holding the game's start component), then runs frames
// on the virtual clock as typed commands ask, and prints what happens and the game's log:
// PATH is a "/" path from a root or from an active object named by its first part; NAME[N] is the
// N-th of the children that share that name.
//   tree [PATH]              the active objects under PATH with their components and texts
//   click PATH               clicks that object as NGUI does (OnPress, then OnClick)
//   call TYPE.METHOD [ARG]   calls a public method of the live component TYPE, as a scene binding does;
//                            a method that takes nothing, called with true or false, as a toggle does
//   input PATH TEXT          types TEXT into that UIInput
//   wait SECONDS             runs frames for that long
//   quit
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

namespace Player
{
    public class Host
    {
        readonly TextWriter output;

        public Host(TextWriter output)
        {
            this.output = output;
            EngineLoop.Log = output.WriteLine;
        }

        public static int Main(string[] args)
        {
            Host host = new Host(Console.Out);
            host.LoadFirstScene();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (!host.Execute(line))
                {
                    break;
                }
            }
            return 0;
        }

        public void LoadFirstScene()
        {
            GameObject root = sceneNode("UI Root (2D)", null);
            root.AddComponent<UIRoot>();
            GameObject camera = sceneNode("Camera", root);
            camera.AddComponent<Camera>();
            GameObject panel = sceneNode("Panel", sceneNode("Anchor", camera));
            Type start = typeof(Host).Assembly.GetType("TALVOZOSceneManager");
            if (start != null)
            {
                panel.GetComponent(start);
            }
            EngineLoop.Step();
        }

        // The scene's nodes are placeholders: the scene file is not in the repo.
        static GameObject sceneNode(string name, GameObject parent)
        {
            GameObject go = new GameObject(name);
            go.isPlaceholder = true;
            if (parent != null)
            {
                go.transform.SetParentKeepLocal(parent.transform);
            }
            return go;
        }

        // Runs one typed command; false once the game should end.
        public bool Execute(string line)
        {
            string[] parts = line.Trim().Split(new[] { ' ' }, 2);
            string rest = parts.Length > 1 ? parts[1].Trim() : string.Empty;
            try
            {
                switch (parts[0])
                {
                    case "":
                        return true;
                    case "quit":
                        return false;
                    case "tree":
                        tree(rest);
                        return true;
                    case "wait":
                        EngineLoop.Run(float.Parse(rest, System.Globalization.CultureInfo.InvariantCulture));
                        return !Application.isQuitting;
                    case "click":
                        click(find(rest));
                        break;
                    case "call":
                        call(rest);
                        break;
                    case "input":
                        input(rest);
                        break;
                    default:
                        output.WriteLine("error: unknown command " + parts[0]);
                        return true;
                }
                EngineLoop.Step();
            }
            catch (HostError e)
            {
                output.WriteLine("error: " + e.Message);
            }
            catch (FormatException e)
            {
                output.WriteLine("error: " + e.Message);
            }
            return !Application.isQuitting;
        }

        class HostError : Exception
        {
            public HostError(string message) : base(message)
            {
            }
        }

        // A path from a root, or from an active object found by the name of its first part. A part
        // NAME[N] is the N-th (from 0) active child of that name, where siblings share a name.
        static GameObject lookup(string path)
        {
            GameObject go = GameObject.Find(path);
            string[] parts = path.Split(new[] { '/' }, 2);
            if (go == null && parts.Length == 2 && GameObject.Find(parts[0]) != null)
            {
                Transform node = GameObject.Find(parts[0]).transform;
                foreach (string part in parts[1].Split('/'))
                {
                    node = node == null ? null : child(node, part);
                }
                go = node != null && node.gameObject.activeInHierarchy ? node.gameObject : null;
            }
            return go;
        }

        static Transform child(Transform parent, string part)
        {
            int index = 0;
            int open = part.LastIndexOf('[');
            if (open > 0 && part.EndsWith("]") && int.TryParse(part.Substring(open + 1, part.Length - open - 2), out index))
            {
                part = part.Substring(0, open);
            }
            return parent.Cast<Transform>().Where(c => c.gameObject.name == part && c.gameObject.activeSelf).Skip(index).FirstOrDefault();
        }

        static GameObject find(string path)
        {
            GameObject go = lookup(path);
            if (go == null)
            {
                throw new HostError("no active object " + path);
            }
            return go;
        }

        void tree(string path)
        {
            foreach (GameObject go in path.Length == 0 ? EngineLoop.Roots.Where(r => r.activeSelf).ToArray() : new[] { find(path) })
            {
                print(go, 0);
            }
        }

        void print(GameObject go, int depth)
        {
            StringBuilder line = new StringBuilder(new string(' ', depth * 2) + go.name);
            string[] parts = go.components.Where(c => !(c is Transform) && !c.destroyed).Select(describe).ToArray();
            if (parts.Length > 0)
            {
                line.Append(" [" + string.Join(", ", parts) + "]");
            }
            output.WriteLine(line);
            foreach (Transform child in go.transform)
            {
                if (child.gameObject.activeSelf)
                {
                    print(child.gameObject, depth + 1);
                }
            }
        }

        static string describe(Component component)
        {
            if (component is UILabel)
            {
                return component.GetType().Name + " \"" + ((UILabel)component).text + "\"";
            }
            if (component is UIInput)
            {
                return "UIInput \"" + ((UIInput)component).value + "\"";
            }
            if (component is UISprite && ((UISprite)component).spriteName.Length > 0)
            {
                return "UISprite " + ((UISprite)component).spriteName;
            }
            return component.GetType().Name;
        }

        void click(GameObject go)
        {
            UIButton button = go.ComponentsOf<UIButton>().FirstOrDefault();
            if (button != null && !button.isEnabled)
            {
                throw new HostError(go.name + " is disabled");
            }
            go.SendMessage("OnPress", true);
            go.SendMessage("OnPress", false);
            go.SendMessage("OnClick");
        }

        void input(string rest)
        {
            // The path may hold spaces: the longest leading part that names an input is the path.
            for (int i = rest.Length; i > 0; i = rest.LastIndexOf(' ', i - 1))
            {
                GameObject go = lookup(rest.Substring(0, i));
                UIInput field = go == null ? null : go.ComponentsOf<UIInput>().FirstOrDefault();
                if (field != null)
                {
                    field.value = rest.Substring(i).Trim();
                    return;
                }
                if (i == 0)
                {
                    break;
                }
            }
            throw new HostError("no active input in " + rest);
        }

        void call(string rest)
        {
            string[] parts = rest.Split(new[] { ' ' }, 2);
            string[] typeAndMethod = parts[0].Split('.');
            if (typeAndMethod.Length != 2)
            {
                throw new HostError("call TYPE.METHOD [ARG]");
            }
            Type type = typeof(Host).Assembly.GetTypes().FirstOrDefault(t => t.Name == typeAndMethod[0] && typeof(Component).IsAssignableFrom(t));
            Component target = type == null ? null : (Component)UnityEngine.Object.FindObjectOfType(type) ?? hidden(type);
            if (target == null)
            {
                throw new HostError("no live component " + typeAndMethod[0]);
            }
            int argCount = parts.Length > 1 ? 1 : 0;
            MethodInfo method = type.GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .Where(m => m.Name == typeAndMethod[1] && m.GetParameters().Length <= 1)
                .OrderBy(m => Math.Abs(m.GetParameters().Length - argCount)).FirstOrDefault();
            if (method == null)
            {
                throw new HostError(typeAndMethod[0] + " has no public method " + typeAndMethod[1]);
            }
            object[] args = method.GetParameters().Select(p => argument(p.ParameterType, parts.Length > 1 ? parts[1] : null, target)).ToArray();
            bool on;
            try
            {
                if (args.Length == 0 && parts.Length > 1 && bool.TryParse(parts[1], out on))
                {
                    toggle((MonoBehaviour)target, typeAndMethod[1], on);
                }
                else
                {
                    method.Invoke(target, args);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        // A hidden panel of a shown scene (its parent active), as the scene's button that opens it
        // reaches it (InGameMenu.Show).
        static Component hidden(Type type)
        {
            return EngineLoop.objects.Where(go => !go.activeSelf && go.transform.parent != null && go.transform.parent.gameObject.activeInHierarchy)
                .SelectMany(go => go.ComponentsOf<Component>()).FirstOrDefault(type.IsInstanceOfType);
        }

        // A handler that takes nothing, called with true or false, is a toggle's: it runs as the
        // scene's toggle bound to it runs it when switched on or off (UIToggle.current is that toggle).
        static void toggle(MonoBehaviour target, string method, bool on)
        {
            GameObject go = new GameObject(method);
            UIToggle uiToggle = go.AddComponent<UIToggle>();
            uiToggle.value = !on;
            uiToggle.onChange.Add(new EventDelegate(target, method));
            uiToggle.value = on;
            UnityEngine.Object.Destroy(go);
        }

        static object argument(Type type, string text, Component target)
        {
            if (type == typeof(GameObject))
            {
                return target.gameObject;
            }
            if (text == null)
            {
                throw new HostError("the method takes a " + type.Name);
            }
            if (type == typeof(string))
            {
                return text;
            }
            return Convert.ChangeType(text, type, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
