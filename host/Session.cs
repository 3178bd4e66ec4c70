// One run of the game under the host: sets the engine stand-in up, starts the "Warning" scene and
// carries out the typed commands. Tests drive it the same way the program does.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Creating a Session resets the engine loop, so each new Session starts a fresh run. Execute
    /// then takes one typed line at a time.
    /// </summary>
    public class Session
    {
        /// <summary>
        /// The echoed commands, the [host] errors and everything Look prints all go to this sink.
        /// </summary>
        private readonly Action<string> output;
        /// <summary>
        /// This becomes true after the quit command or when the engine asks to quit. From then on,
        /// Execute ignores every line.
        /// </summary>
        public bool Ended { get; private set; }

        /// <summary>
        /// A null dataFolder keeps the default data path. A null platform means LinuxPlayer; any
        /// other platform name is parsed without regard to case.
        /// </summary>
        public Session(string dataFolder, string platform, Action<string> output)
        {
            this.output = output;
            // The reset comes first so that nothing from an earlier run, such as a quit request,
            // carries over.
            EngineLoop.Reset();
            EngineLoop.Output = output;
            if (dataFolder != null) Application.persistentDataPath = System.IO.Path.GetFullPath(dataFolder);
            Application.platform = platform == null ? RuntimePlatform.LinuxPlayer : (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), platform, true);
            Scenes.RegisterAll();
            // Scenes must be registered before this load. The Step after it runs one frame, so the
            // Warning scene exists before the first command arrives.
            SceneManager.LoadScene("Warning");
            EngineLoop.Step();
        }

        public void Execute(string line)
        {
            int hash = line.IndexOf('#');
            // Only the first '#' is checked. If it sits inside quotes, the whole line is kept, so
            // in `type "a#b"` the '#' is part of the text.
            if (hash >= 0 && !InQuotes(line, hash)) line = line.Substring(0, hash);
            List<string> words = Split(line);
            // Blank lines and lines that hold only a comment print nothing.
            if (words.Count == 0 || Ended) return;
            // The echo shows the split words, so quotes are dropped and runs of spaces become one
            // space.
            output("> " + string.Join(" ", words));
            // Only these four exception types become [host] messages; any other exception reaches
            // the caller. A missing argument raises IndexOutOfRangeException through a[0], and a
            // bad number raises FormatException.
            try { Run(words[0], words.Skip(1).ToArray()); }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException || e is InvalidOperationException)
            {
                output("[host] " + e.Message);
            }
            if (EngineLoop.QuitRequested) Ended = true;
        }

        private void Run(string command, string[] a)
        {
            // Most commands step at least one frame after they act, so the next command sees the
            // result.
            switch (command)
            {
                case "wait": EngineLoop.Run(Num(a[0])); break;
                case "call": Call(a[0], a.Skip(1).ToArray()); EngineLoop.Step(); break;
                case "press": Press(Key(a[0])); break;
                // Keys are joined with '+'. For example, "hold w+leftshift 2" holds both keys for
                // two seconds.
                case "hold": Hold(a[0].Split('+').Select(Key).ToArray(), Num(a[1])); break;
                // With no argument this is the left button; "click 1" picks Mouse0 + 1, which is
                // Mouse1.
                case "click": Press(KeyCode.Mouse0 + (a.Length > 0 ? (int)Num(a[0]) : 0)); break;
                case "holdclick": Hold(new[] { KeyCode.Mouse0 + (int)Num(a[0]) }, Num(a[1])); break;
                // The vertical amount is optional and defaults to 0.
                case "turn": Input.MoveMouse(Num(a[0]), a.Length > 1 ? Num(a[1]) : 0); EngineLoop.Step(); break;
                case "scroll": Input.Scroll(Num(a[0])); EngineLoop.Step(); break;
                // The rest of the line is rejoined with single spaces, so `type hello world` types
                // "hello world".
                case "type": TypeText(string.Join(" ", a)); break;
                case "slide": Slide(a[0], Num(a[1])); EngineLoop.Step(); break;
                case "pad": Pad(a); break;
                case "unplug": InputDevice.DisconnectOther(a[0]); EngineLoop.Step(); break;
                case "touch": Touch(a[0], a.Length > 1 ? a[1] : null); break;
                case "drag": (Named(a[0]).GetComponent<Joystick>() ?? throw new ArgumentException(a[0] + " has no joystick")).Drag(new Vector2(Num(a[1]), Num(a[2]))); EngineLoop.Step(); break;
                case "server": Photon.Pun.PhotonNetwork.ServerEvent(a[0], string.Join(" ", a.Skip(1))); EngineLoop.Step(); break;
                case "look": Look(); break;
                // This only ends the session; it does not ask the engine to quit.
                case "quit": Ended = true; break;
                default: output("[host] unknown command: " + command); break;
            }
        }

        /// <summary>
        /// The invariant culture means "0.5" parses the same on any machine, while "0,5" throws
        /// FormatException.
        /// </summary>
        private static float Num(string s) => float.Parse(s, CultureInfo.InvariantCulture);
        /// <summary>A KeyCode by its name (any case); a single digit is the key on the number row (Alpha0-Alpha9).</summary>
        private static KeyCode Key(string s)
        {
            // A lone digit is a number-row key, so "1" becomes Alpha1. Any other text is matched
            // against the KeyCode names without regard to case, so "space" finds Space.
            string name = s.Length == 1 && char.IsDigit(s[0]) ? "Alpha" + s : s;
            return Enum.GetNames<KeyCode>().FirstOrDefault(n => n.Equals(name, StringComparison.OrdinalIgnoreCase)) is string known
                ? Enum.Parse<KeyCode>(known) : throw new ArgumentException("no key " + s);
        }

        /// <summary>Down for one frame and up in the next, so that a second press is a new one.</summary>
        private static void Press(KeyCode key)
        {
            Input.Press(key);
            EngineLoop.Step();
            EngineLoop.Step();
        }

        private static void Hold(KeyCode[] keys, float seconds)
        {
            // All the keys go down together and are released together after the given time.
            foreach (KeyCode key in keys) Input.SetHeld(key, true);
            EngineLoop.Run(seconds);
            foreach (KeyCode key in keys) Input.SetHeld(key, false);
        }

        /// <summary>What a UI button or toggle does: the public method on the scene's active component of that type.</summary>
        private void Call(string target, string[] args)
        {
            // The split is at the last dot, so a namespaced "Host.Foo.Bar" becomes type "Host.Foo"
            // and method "Bar".
            int dot = target.LastIndexOf('.');
            if (dot < 0) throw new ArgumentException("call takes Type.Method");
            string typeName = target.Substring(0, dot), methodName = target.Substring(dot + 1);
            // The game's assembly, the one holding Warning, is searched before the host's. A type
            // matches by its simple name or its full name, and the first match wins.
            Type type = typeof(Warning).Assembly.GetTypes().Concat(typeof(Session).Assembly.GetTypes()).FirstOrDefault(t => t.Name == typeName || t.FullName == typeName)
                        ?? throw new ArgumentException("no type " + typeName);
            var component = UnityEngine.Object.FindObjectsOfType(type).FirstOrDefault() ?? throw new ArgumentException("no active " + typeName + " in the scene");
            // An overload is picked only by its name and by having exactly as many parameters as
            // there are arguments.
            MethodInfo method = type.GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length)
                ?? throw new ArgumentException(typeName + " has no public method " + methodName + " taking " + args.Length + " argument(s)");
            object[] values = method.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
            try
            {
                // A method that returns an IEnumerator is started as a coroutine on that
                // component. An exception thrown inside the method is logged rather than shown as
                // a [host] error.
                if (method.Invoke(component, values) is System.Collections.IEnumerator routine && component is MonoBehaviour mb) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        /// <summary>
        /// bool.Parse accepts "true" or "False" in any case, and enum names are also matched
        /// without regard to case. Anything else goes through ChangeType with the invariant
        /// culture, so "2.5" becomes a float of 2.5.
        /// </summary>
        private static object Convert(string arg, Type type)
        {
            if (type == typeof(string)) return arg;
            if (type == typeof(bool)) return bool.Parse(arg);
            if (type.IsEnum) return Enum.Parse(type, arg, true);
            return System.Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
        }

        private static void TypeText(string text)
        {
            // The first interactable InputField gets the text, and then Return is pressed over two
            // frames.
            InputField field = UnityEngine.Object.FindObjectsOfType<InputField>().FirstOrDefault(f => f.interactable)
                               ?? throw new InvalidOperationException("no active input field");
            field.Type(text);
            Press(KeyCode.Return);
        }

        private static void Slide(string name, float value)
        {
            Slider slider = Named(name).GetComponent<Slider>() ?? throw new ArgumentException(name + " has no slider");
            // No frame runs here; the slide command steps one afterwards.
            slider.value = value;
        }

        /// <summary>
        /// GameObject.Find sees only active objects, so an inactive one is reported as missing.
        /// </summary>
        private static GameObject Named(string name) => GameObject.Find(name) ?? throw new ArgumentException("no active object " + name);

        /// <summary>
        /// The pointer on an on-screen control: pressed (down), lifted (up), or a tap (down, then up and
        /// click a frame later). Each reaches the object's pointer handlers at the start of the next frame,
        /// before the scripts' Update, as the event system delivers it. On a mobile platform the touch is
        /// also the mouse's left button, pressed and lifted with it, as the engine simulates it.
        /// </summary>
        private static void Touch(string name, string phase)
        {
            GameObject go = Named(name);
            // One event object is shared, so a tap's down, up and click all carry the same data.
            var data = new UnityEngine.EventSystems.PointerEventData(null);
            // With a null phase (a tap), the down is delivered in one step and the up and click in
            // the next, so they land on different frames.
            if (phase != "up")
            {
                if (Application.isMobilePlatform) Input.SetHeld(KeyCode.Mouse0, true);
                Deliver(() => { foreach (var h in go.GetComponents<UnityEngine.EventSystems.IPointerDownHandler>()) h.OnPointerDown(data); });
            }
            if (phase != "down")
            {
                if (Application.isMobilePlatform) Input.SetHeld(KeyCode.Mouse0, false);
                Deliver(() =>
                {
                    foreach (var h in go.GetComponents<UnityEngine.EventSystems.IPointerUpHandler>()) h.OnPointerUp(data);
                    // Only a tap clicks; a plain "up" sends just OnPointerUp.
                    if (phase == null) foreach (var h in go.GetComponents<UnityEngine.EventSystems.IPointerClickHandler>()) h.OnPointerClick(data);
                });
            }
        }

        private static void Deliver(Action send)
        {
            // The delivery object sends its event from Start in the frame that Step runs.
            Build.Comp<PointerDelivery>("PointerEvent").send = send;
            EngineLoop.Step();
        }

        /// <summary>Sends its pointer event from Start, at the start of the frame after it is made, then goes.</summary>
        private class PointerDelivery : MonoBehaviour
        {
            public Action send;
            /// <summary>
            /// The object destroys itself after sending, so each delivery object fires only once.
            /// </summary>
            private void Start() { send(); Destroy(gameObject); }
        }

        private void Pad(string[] a)
        {
            // For example, "pad connect", or "pad stick left 0.5 0", where any word other than
            // "left" means the right stick; any other first word is passed on as a button name.
            switch (a[0])
            {
                case "connect": Gamepad.ConnectVirtual(); EngineLoop.Step(); break;
                case "disconnect": Gamepad.DisconnectVirtual(); EngineLoop.Step(); break;
                case "stick":
                    (Gamepad.current ?? throw new InvalidOperationException("no pad connected")).SetStick(a[1] == "left", new Vector2(Num(a[2]), Num(a[3])));
                    EngineLoop.Step();
                    break;
                default:
                    (Gamepad.current ?? throw new InvalidOperationException("no pad connected")).Press(a[0]);
                    EngineLoop.Step();
                    break;
            }
        }

        /// <summary>
        /// Prints the screen: the scene, the player, what the centre of the screen aims at, every active
        /// text and slider, and the characters in sight.
        /// </summary>
        private void Look()
        {
            var sb = new StringBuilder();
            sb.Append("scene: ").Append(SceneManager.GetActiveScene().name);
            GameObject player = GameObject.FindWithTag("Player");
            if (player != null)
                sb.Append(" | player at ").Append(player.transform.position).Append(" heading ").Append(Mathf.RoundToInt(player.transform.eulerAngles.y));
            Camera cam = Camera.main;
            // The ray goes through the middle of the screen, using integer halves of the width and
            // height.
            if (cam != null && Physics.Raycast(cam.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0)), out RaycastHit hit))
                sb.Append(" | aiming at ").Append(hit.collider.name).Append(" (").Append(hit.distance.ToString("0.0", CultureInfo.InvariantCulture)).Append(')');
            output(sb.ToString());
            // Each active object prints one line per enabled TMP_Text or Text, and per Slider
            // whether enabled or not. Newlines are escaped so each entry stays on one line, and
            // empty texts are skipped.
            foreach (GameObject go in EngineLoop.AllObjects().Where(g => g.activeInHierarchy))
            {
                foreach (Component c in go.GetComponents<Component>())
                {
                    string text = c is TMP_Text t && t.enabled ? t.text : c is Text u && u.enabled ? u.text
                                  : c is Slider s ? "slider at " + s.value.ToString("0.#", CultureInfo.InvariantCulture) + " of " + s.maxValue.ToString("0.#", CultureInfo.InvariantCulture) : null;
                    if (!string.IsNullOrEmpty(text)) output("  " + go.name + ": " + text.Replace("\n", "\\n"));
                }
            }
            // The characters in front of the camera that no solid hides.
            if (cam == null) return;
            foreach (UnityEngine.AI.NavMeshAgent agent in UnityEngine.Object.FindObjectsOfType<UnityEngine.AI.NavMeshAgent>())
            {
                Vector3 to = agent.transform.position - cam.transform.position;
                // The ray runs from the camera toward the agent for exactly their distance and
                // ignores triggers, so any solid collider it hits on the way hides the agent.
                if (cam.Sees(agent.transform.position) && !Physics.Raycast(cam.transform.position, to, out _, to.magnitude, ~0, QueryTriggerInteraction.Ignore))
                    output("  " + agent.name + ": character, " + to.magnitude.ToString("0.0", CultureInfo.InvariantCulture) + " away");
            }
        }

        /// <summary>
        /// An odd count of quotes before the index means the index is inside quotes.
        /// </summary>
        private static bool InQuotes(string line, int index) => line.Take(index).Count(ch => ch == '"') % 2 == 1;

        private static List<string> Split(string line)
        {
            var words = new List<string>();
            var current = new StringBuilder();
            bool quoted = false, any = false;
            foreach (char ch in line)
            {
                // A quote sets any, so "" gives an empty word, and an unclosed quote runs to the
                // end of the line. For example, say "a b" c splits into say, a b and c.
                if (ch == '"') { quoted = !quoted; any = true; }
                else if (char.IsWhiteSpace(ch) && !quoted) { if (any) words.Add(current.ToString()); current.Clear(); any = false; }
                else { current.Append(ch); any = true; }
            }
            if (any) words.Add(current.ToString());
            return words;
        }
    }
}
