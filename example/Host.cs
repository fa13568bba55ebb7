using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Plays the host's part (Unity's editor and player): builds a scene, runs frames and carries out
    /// the typed commands. The scene builders and the tests use it too.
    /// </summary>
    public static class Host
    {
        /// <summary>The scenes of the start, by the name given on the command line.</summary>
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>
        {
            ["bowling"] = BowlingScene.Build,
            ["dragon"] = DragonScene.Build,
            ["fruit"] = FruitScene.Build,
            ["menu"] = MainSceneBuilder.Build,
            ["samples"] = SamplesScene.Build,
            ["water"] = WaterScene.Build,
        };

        public static float FrameTime = 0.02f;

        public static void Open(string scene)
        {
            EngineHost.Reset();
            Application.dataPath = Path.GetFullPath("Data");
            Application.persistentDataPath = Path.Combine(Application.dataPath, "persistent");
            Directory.CreateDirectory(Application.persistentDataPath);
            Scenes[scene]();
            Frames(1);
        }

        public static void Close()
        {
            EngineHost.Reset();
            foreach (var stop in OnClose) stop();
            OnClose.Clear();
            LoggerTool.Close(); // its writer thread would outlive the scene (MenuScene.OnDestroy opens it)
        }

        /// <summary>What a scene started beside it (the server stand-in) and stops with it.</summary>
        public static readonly List<Action> OnClose = new List<Action>();

        /// <summary>Runs n frames; a server request under way gets time to answer before the next frame (5 s at most).</summary>
        public static void Frames(int n)
        {
            var waited = System.Diagnostics.Stopwatch.StartNew();
            for (int i = 0; i < n; i++)
            {
                while (SQSeverDataManager.InFlight > 0 && waited.ElapsedMilliseconds < 5000) Thread.Sleep(2);
                EngineHost.Frames(1, FrameTime);
            }
        }

        /// <summary>The object at PATH: the root's name, then its children by name ("Canvas/Page/Button"), inactive too.</summary>
        public static GameObject Find(string path)
        {
            string[] parts = path.Split(new[] { '/' }, 2);
            var root = EngineHost.Roots.FirstOrDefault(r => r.name == parts[0]);
            if (root == null) throw new ArgumentException("no object " + path);
            if (parts.Length == 1) return root;
            var child = root.transform.Find(parts[1]);
            if (child == null) throw new ArgumentException("no object " + path);
            return child.gameObject;
        }

        /// <summary>Carries out one command line; false on quit.</summary>
        public static bool Execute(string line, TextWriter output)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) return true;
            string[] w = line.Split(new[] { ' ' }, 2);
            string rest = w.Length > 1 ? w[1].Trim() : "";
            try
            {
                switch (w[0])
                {
                    case "quit": return false;
                    case "frames": Frames(int.Parse(rest)); break;
                    case "click": Click(Find(rest)); break;
                    case "open": Find(rest).SetActive(true); break;
                    case "type": Type(rest); break;
                    case "toggle":
                        {
                            int at = rest.LastIndexOf(' ');
                            Find(rest.Substring(0, at)).GetComponent<Toggle>().isOn = rest.Substring(at + 1) == "on";
                            break;
                        }
                    case "key": Key(rest); break;
                    case "set": Set(rest); break;
                    case "body": UnityEngine.Object.FindObjectOfType<ZEDManager>().LoadRecording(rest); break;
                    case "send": Send(rest); break;
                    case "show": Show(rest.Length == 0 ? null : Find(rest), output); break;
                    case "call": Call(rest, output); break;
                    case "move": Find(rest.Substring(0, rest.LastIndexOf(' '))).transform.position = (Vector3)Parse(rest.Substring(rest.LastIndexOf(' ') + 1), typeof(Vector3)); break;
                    case "turn": Find(rest.Substring(0, rest.LastIndexOf(' '))).transform.eulerAngles = (Vector3)Parse(rest.Substring(rest.LastIndexOf(' ') + 1), typeof(Vector3)); break;
                    case "look": Look(Find(rest), output); break;
                    default: output.WriteLine("unknown command: " + w[0]); break;
                }
            }
            catch (Exception e)
            {
                output.WriteLine("error: " + (e is TargetInvocationException t ? t.InnerException : e).Message);
            }
            return true;
        }

        /// <summary>click PATH: a click reaches an active, interactable button only, as on screen.</summary>
        public static void Click(GameObject go)
        {
            var button = go.GetComponent<Button>();
            if (!go.activeInHierarchy || !button.interactable) throw new InvalidOperationException(go.name + " can't be clicked now");
            button.onClick.Invoke();
        }

        /// <summary>type PATH TEXT: an InputField gets the text and ends its edit; a Text or a Dropdown (option index) is set.</summary>
        static void Type(string rest)
        {
            int at = rest.IndexOf(' ');
            // A path may hold spaces ("FormBg/Scroll View/..."): the text starts after the first space that ends a path.
            while (at >= 0 && !IsPath(rest.Substring(0, at))) at = rest.IndexOf(' ', at + 1);
            var go = Find(at < 0 ? rest : rest.Substring(0, at));
            string text = at < 0 ? "" : rest.Substring(at + 1);
            var input = go.GetComponent<InputField>();
            if (input != null) { input.text = text; input.onEndEdit.Invoke(text); return; }
            var drop = go.GetComponent<Dropdown>();
            if (drop != null) { drop.value = int.Parse(text); return; }
            go.GetComponent<Text>().text = text;
        }

        static bool IsPath(string path)
        {
            try { Find(path); return true; }
            catch (ArgumentException) { return false; }
        }

        /// <summary>key NAME: a key (KeyCode) or a button ("Fire1") goes down for one frame.</summary>
        static void Key(string name)
        {
            if (Enum.TryParse(name, out KeyCode code))
            {
                Input.TapKey(code);
                Frames(1);
                return;
            }
            Input.SetButton(name, true);
            Frames(1);
            Input.SetButton(name, false);
        }

        const BindingFlags all = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        /// <summary>Every type of the program, the stand-ins and the host, for `set` and `call`.</summary>
        static IEnumerable<System.Type> AllTypes()
        {
            return AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch { return new System.Type[0]; } });
        }

        /// <summary>set Type.member VALUE: a field or property of the scene's first Type component, or a static one.</summary>
        static void Set(string rest)
        {
            int at = rest.IndexOf(' ');
            string target = at < 0 ? rest : rest.Substring(0, at);
            string text = at < 0 ? "" : rest.Substring(at + 1);
            int dot = target.LastIndexOf('.');
            var type = AllTypes().First(t => t.Name == target.Substring(0, dot) || t.FullName == target.Substring(0, dot));
            string member = target.Substring(dot + 1);
            var field = type.GetField(member, all);
            var prop = field == null ? type.GetProperty(member, all) : null;
            bool isStatic = field != null ? field.IsStatic : prop.GetGetMethod(true)?.IsStatic ?? prop.GetSetMethod(true).IsStatic;
            object owner = isStatic ? null : UnityEngine.Object.FindObjectsOfType(type).FirstOrDefault();
            if (!isStatic && owner == null) throw new ArgumentException("no " + type.Name + " in the scene");
            var value = Parse(text, field != null ? field.FieldType : prop.PropertyType);
            if (field != null) field.SetValue(owner, value); else prop.SetValue(owner, value);
        }

        public static object Parse(string text, System.Type type)
        {
            var inv = CultureInfo.InvariantCulture;
            if (type == typeof(string)) return text;
            if (type == typeof(bool)) return text == "true" || text == "on" || text == "1";
            if (type.IsEnum) return Enum.Parse(type, text);
            if (type == typeof(Vector3) || type == typeof(Vector2))
            {
                var n = text.Split(',').Select(s => float.Parse(s, inv)).ToArray();
                return type == typeof(Vector3) ? (object)new Vector3(n[0], n[1], n.Length > 2 ? n[2] : 0) : new Vector2(n[0], n[1]);
            }
            return Convert.ChangeType(text, type, inv);
        }

        /// <summary>send PATH MESSAGE [OTHERPATH]: what physics, the mouse or the camera would deliver.</summary>
        static void Send(string rest)
        {
            string[] p = rest.Split(' ');
            var go = Find(p[0]);
            var other = p.Length > 2 ? Find(p[2]) : null;
            object arg = null;
            if (other != null)
            {
                if (p[1].StartsWith("OnTrigger")) arg = other.GetComponent<Collider>();
                else if (p[1].StartsWith("OnCollision")) arg = new Collision(other, new ContactPoint(other.transform.position));
                else arg = other;
            }
            if (arg == null) go.SendMessage(p[1], SendMessageOptions.DontRequireReceiver);
            else go.SendMessage(p[1], arg, SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>look PATH: where the object is and how it shows: position, rotation, material, sound playing.</summary>
        static void Look(GameObject go, TextWriter output)
        {
            var t = go.transform;
            string line = go.name + " at " + t.position + " turned " + t.eulerAngles;
            var renderer = go.GetComponent<Renderer>();
            if (renderer != null && renderer.sharedMaterial != null) line += " material " + renderer.sharedMaterial.name;
            var audio = go.GetComponent<AudioSource>();
            if (audio != null) line += audio.isPlaying ? " (sound playing)" : " (silent)";
            var trail = go.GetComponent<LineRenderer>();
            if (trail != null) line += " line " + string.Join(" ", Enumerable.Range(0, trail.positionCount).Select(i => trail.GetPosition(i)));
            output.WriteLine(line);
        }

        /// <summary>
        /// call Type.member[.member...] [ARG ...]: what a Unity event, a page or a script of another scene would call.
        /// Type is a static class or the scene's first Type component (a full name where two share a name); each
        /// further name is a field, property or method (private too) of what came before; the last takes the
        /// args (read as `set` reads values; an object PATH for a component or GameObject, x,y,z Euler angles for
        /// a Quaternion, a JSON file for anything else). Prints the result, if any.
        /// </summary>
        static void Call(string rest, TextWriter output)
        {
            string[] w = rest.Split(' ');
            string[] names = w[0].Split('.');
            var types = AllTypes().ToArray();
            System.Type type = null;
            int n = 0;
            while (type == null && ++n < names.Length)
                type = types.Where(t => t.FullName == string.Join(".", names, 0, n) || (n == 1 && t.Name == names[0]))
                    .OrderBy(t => t.GetMember(names[n], all).Length == 0).FirstOrDefault();
            if (type == null) throw new ArgumentException("no type in " + w[0]);
            object value = null;
            bool first = true, returns = true;
            for (int i = n; i < names.Length; i++, first = false)
            {
                int argc = i == names.Length - 1 ? w.Length - 1 : 0;
                var on = first ? type : value.GetType();
                MemberInfo member = null;
                for (var b = on; b != null && member == null; b = b.BaseType)
                    member = (MemberInfo)b.GetMethods(all | BindingFlags.DeclaredOnly).FirstOrDefault(m => m.Name == names[i] && !m.IsGenericMethodDefinition && m.GetParameters().Length == argc)
                        ?? (argc > 0 ? null : (MemberInfo)b.GetField(names[i], all | BindingFlags.DeclaredOnly) ?? b.GetProperty(names[i], all | BindingFlags.DeclaredOnly));
                if (member == null) throw new ArgumentException("no " + names[i] + " with " + argc + " args in " + on.Name);
                var method = member as MethodInfo ?? (member as PropertyInfo)?.GetGetMethod(true);
                bool isStatic = method != null ? method.IsStatic : ((FieldInfo)member).IsStatic;
                object owner = isStatic ? null : first ? UnityEngine.Object.FindObjectsOfType(type).FirstOrDefault() : value;
                if (owner == null && !isStatic) throw new ArgumentException("no " + on.Name + " in the scene");
                if (method == null) { value = ((FieldInfo)member).GetValue(owner); continue; }
                var ps = method.GetParameters();
                value = method.Invoke(owner, ps.Select((p, k) => Arg(w[k + 1], p.ParameterType)).ToArray());
                returns = method.ReturnType != typeof(void);
            }
            if (returns) output.WriteLine(Text(value));
        }

        static object Arg(string text, System.Type type)
        {
            if (typeof(Component).IsAssignableFrom(type)) return Find(text).GetComponent(type);
            if (type == typeof(GameObject)) return Find(text);
            if (type == typeof(Quaternion)) return Quaternion.Euler((Vector3)Parse(text, typeof(Vector3)));
            if (type.IsClass && type != typeof(string)) return LitJson.JsonMapper.ToObject(File.ReadAllText(text), type);
            return Parse(text, type);
        }

        static string Text(object v)
        {
            if (v == null || (v is UnityEngine.Object o && !o)) return "null";
            if (v is string || v is UnityEngine.Object || !(v is System.Collections.IEnumerable e)) return Convert.ToString(v, CultureInfo.InvariantCulture);
            return "[" + string.Join(", ", e.Cast<object>().Select(Text)) + "]";
        }

        /// <summary>show [PATH]: the active tree under PATH (the whole scene without), with each Text's text.</summary>
        public static void Show(GameObject top, TextWriter output)
        {
            var roots = top == null ? EngineHost.Roots.Where(r => r.activeSelf) : new[] { top };
            foreach (var r in roots) Show(r.transform, 0, output);
        }

        static void Show(Transform t, int depth, TextWriter output)
        {
            string line = new string(' ', depth * 2) + t.name;
            var text = t.GetComponent<Text>();
            if (text != null) line += ": \"" + text.text + "\"";
            var input = t.GetComponent<InputField>();
            if (input != null) line += ": [" + input.text + "]";
            var toggle = t.GetComponent<Toggle>();
            if (toggle != null) line += toggle.isOn ? " (on)" : " (off)";
            var mesh = t.GetComponent<TextMesh>();
            if (mesh != null) line += ": \"" + mesh.text + "\"";
            output.WriteLine(line);
            for (int i = 0; i < t.childCount; i++)
                if (t.GetChild(i).gameObject.activeSelf) Show(t.GetChild(i), depth + 1, output);
        }
    }
}
