// Stands in for Unity's Android Java bridge (AndroidJavaObject, AndroidJavaClass): each call is printed
// and answers with a harmless value (a new stand-in object, an empty text, or the type's default).
using System;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Names are never checked here, so an unknown class, method or field raises no error, unlike
    /// Unity, which throws an AndroidJavaException; every answer is the same whatever the
    /// arguments.
    /// </summary>
    public class AndroidJavaObject
    {
        protected readonly string path;

        protected AndroidJavaObject(string path, bool print)
        {
            this.path = path;
            if (print) EngineLoop.Print("[android] " + path);
        }

        public AndroidJavaObject(string className, params object[] args) : this("new " + className + "(" + Args(args) + ")", true) { }

        public void Call(string methodName, params object[] args)
        {
            EngineLoop.Print("[android] " + path + "." + methodName + "(" + Args(args) + ")");
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return Answer<T>(path + "." + methodName + "(" + Args(args) + ")");
        }

        public T GetStatic<T>(string fieldName)
        {
            return Answer<T>(path + "." + fieldName);
        }

        static T Answer<T>(string what)
        {
            EngineLoop.Print("[android] " + what);
            if (typeof(AndroidJavaObject).IsAssignableFrom(typeof(T))) return (T)(object)new AndroidJavaObject(what, false);
            if (typeof(T) == typeof(string)) return (T)(object)"";
            return default(T);
        }

        static string Args(object[] args)
        {
            if (args == null) return "";
            return string.Join(", ", args.Select(a => a is Array arr ? "[" + string.Join(", ", arr.Cast<object>().Select(Text)) + "]" : Text(a)));
        }

        static string Text(object a)
        {
            return a == null ? "null" : a is string s ? "\"" + s + "\"" : Convert.ToString(a, System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, false)
        {
            EngineLoop.Print("[android] class " + className);
        }
    }
}
