// Stand-in for the Unity engine's services: PlayerPrefs, Resources, Debug, Application, Gizmos
// and the inspector attributes. It is not Unity: plain code, kept in memory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type;
        public RequireComponent(Type requiredComponent) => m_Type = requiredComponent;
    }

    /// <summary>An in-memory key/value store; a missing key reads 0 or "".</summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public static void SetInt(string key, int value) => _values[key] = value;
        public static void SetFloat(string key, float value) => _values[key] = value;
        public static void SetString(string key, string value) => _values[key] = value;
        public static int GetInt(string key) => _values.TryGetValue(key, out var v) && v is int i ? i : 0;
        public static float GetFloat(string key) => _values.TryGetValue(key, out var v) && v is float f ? f : 0;
        public static string GetString(string key) => _values.TryGetValue(key, out var v) && v is string s ? s : "";
        public static bool HasKey(string key) => _values.ContainsKey(key);
        public static void DeleteKey(string key) => _values.Remove(key);
        public static void DeleteAll() => _values.Clear();
    }

    /// <summary>The assets the host put under each path with EngineHost.AddResource.</summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object => LoadAll<T>(path).FirstOrDefault();

        public static T[] LoadAll<T>(string path) where T : Object =>
            EngineHost.Assets.TryGetValue(path, out var list) ? list.OfType<T>().ToArray() : new T[0];
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
    }

    public enum SystemLanguage { English, Russian, Unknown }

    public static class Application
    {
        /// <summary>
        /// Always "1.0" here, unlike Unity, which returns the version set for the project.
        /// </summary>
        public static string version => "1.0";

        /// <summary>The language of this machine's user interface culture.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                // Any language other than English or Russian gives Unknown here, whereas Unity's
                // enum names many more languages.
                switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
                {
                    case "en": return SystemLanguage.English;
                    case "ru": return SystemLanguage.Russian;
                    default: return SystemLanguage.Unknown;
                }
            }
        }
    }

    /// <summary>Editor drawing: nothing is drawn here.</summary>
    public static class Gizmos
    {
        public static Color color;
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }
}
