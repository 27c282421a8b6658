// Stand-in player code: plays the part of the Unity player for the host and the tests.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using TouchScript.Gestures;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Boots the menu scene and runs the host's commands, one a line.
    /// </summary>
    public static class Runner
    {
        /// <summary>Boots a fresh player on the data folder and loads the menu scene.</summary>
        public static void Start(string dataDir)
        {
            Engine.Boot(dataDir);
            ClearPlainSingletons();
            Engine.RegisterScene("SceneManager", MenuScene.Build);
            Engine.RegisterScene("GamePlay", GamePlayScene.Build);
            Engine.RegisterScene("Example", ExampleScene.Build);
            Engine.LoadScene("SceneManager");
            Engine.Step();
        }

        /// <summary>Runs one command; returns what it prints (empty when nothing).</summary>
        public static string Exec(string line)
        {
            var parts = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0 || parts[0].StartsWith("#"))
                return "";
            switch (parts[0])
            {
                case "wait":
                    Engine.Run(float.Parse(parts[1], CultureInfo.InvariantCulture));
                    return "";
                case "tap":
                    PressGesture.RaisePressed();
                    Engine.Step();
                    return "";
                case "call":
                    Call(parts[1], parts[2], parts.Skip(3).ToArray());
                    Engine.Step();
                    return "";
                case "key":
                    Engine.PressKey(parts[1] == "escape" ? KeyCode.Escape : Enum.Parse<KeyCode>(parts[1], true));
                    Engine.Step();
                    return "";
                case "pause":
                case "resume":
                    Engine.SendApplicationPause(parts[0] == "pause");
                    Engine.Step();
                    return "";
                case "network":
                    Engine.InternetReachable = parts[1] == "on";
                    return "";
                case "example":
                    Engine.LoadScene("Example");
                    Engine.Step();
                    return "";
                case "show":
                    return Show();
                case "quit":
                    Engine.SendApplicationQuit();
                    Engine.QuitRequested = true;
                    return "";
                default:
                    return "unknown command: " + parts[0] + "\n";
            }
        }

        /// <summary>Each active object with a text, and its text, in hierarchy order.</summary>
        public static string Show()
        {
            var text = new StringBuilder();
            foreach (var root in Engine.Roots())
                Show(root.transform, text);
            return text.ToString();
        }

        static void Show(Transform t, StringBuilder text)
        {
            if (!t.gameObject.activeInHierarchy || t.localScale.x == 0f || t.localScale.y == 0f)
                return;
            string value = t.GetComponent<Text>()?.text ?? t.GetComponent<TextMesh>()?.text ?? t.GetComponent<TMPro.TextMeshProUGUI>()?.text;
            if (!string.IsNullOrEmpty(value))
                text.Append(t.name).Append(": ").Append(value.Replace("\n", " | ")).Append('\n');
            for (int i = 0; i < t.childCount; i++)
                Show(t.GetChild(i), text);
        }

        /// <summary>
        /// The first active object of that name, depth first from the roots; NAME#N is the Nth
        /// (copies of one prefab share a name).
        /// </summary>
        public static GameObject Find(string name)
        {
            int nth = 1, mark = name.LastIndexOf('#');
            if (mark > 0 && int.TryParse(name.Substring(mark + 1), out nth))
                name = name.Substring(0, mark);
            foreach (var root in Engine.Roots())
            {
                var found = Find(root.transform, name, ref nth);
                if (found != null)
                    return found;
            }
            return null;
        }

        static GameObject Find(Transform t, string name, ref int nth)
        {
            if (!t.gameObject.activeInHierarchy)
                return null;
            if (t.name == name && --nth == 0)
                return t.gameObject;
            for (int i = 0; i < t.childCount; i++)
            {
                var found = Find(t.GetChild(i), name, ref nth);
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>Invokes a public handler on the named object, as its button would.</summary>
        public static void Call(string objectName, string method, params string[] args)
        {
            var go = Find(objectName) ?? throw new ArgumentException("no active object " + objectName);
            foreach (var component in go.GetComponents(typeof(Component)))
            {
                var info = component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                    .FirstOrDefault(m => m.Name == method && m.GetParameters().Count(p => !p.IsOptional) <= args.Length && m.GetParameters().Length >= args.Length);
                if (info == null)
                    continue;
                var parameters = info.GetParameters();
                var values = new object[parameters.Length];
                for (int i = 0; i < parameters.Length; i++)
                    values[i] = i < args.Length ? Convert(args[i], parameters[i].ParameterType) : parameters[i].DefaultValue;
                try
                {
                    info.Invoke(component, values);
                }
                catch (TargetInvocationException e)
                {
                    // As Unity's console does, the handler's exception is logged and play goes on
                    Debug.LogException(e.InnerException);
                }
                return;
            }
            // A button whose handler the scene wires as a listener
            var button = go.GetComponent<Button>();
            if (method == "onClick" && button != null)
            {
                button.onClick.Invoke();
                return;
            }
            throw new ArgumentException("no public method " + method + " on " + objectName);
        }

        static object Convert(string value, Type type)
        {
            if (type.IsEnum)
                return Enum.Parse(type, value, true);
            return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The game's plain singletons outlive a boot in the same process; a new player starts
        /// without them, as a new process would.
        /// </summary>
        static void ClearPlainSingletons()
        {
            foreach (var type in typeof(MainGameManager).Assembly.GetTypes())
            {
                var baseType = type.BaseType;
                if (baseType == null || !baseType.IsGenericType || baseType.GetGenericTypeDefinition() != typeof(Evvezo.Utils.Singleton<>))
                    continue;
                foreach (var field in baseType.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!field.IsLiteral && !field.FieldType.IsValueType)
                        field.SetValue(null, null);
            }
        }
    }
}
