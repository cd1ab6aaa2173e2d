// Stand-in for Unity's Java bridge to Android (AndroidJavaObject / AndroidJavaClass), which can't
// run here: each object records how it was made and the calls made on it, and an activity's
// startActivity prints what was started with all that it recorded.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        internal string made;
        readonly List<string> calls = new List<string>();

        internal AndroidJavaObject()
        {
        }

        public AndroidJavaObject(string className, params object[] args) => made = "new " + className + Arguments(args);

        internal static string Arguments(object[] args) => "(" + string.Join(", ", args) + ")";

        public void Call(string methodName, params object[] args)
        {
            calls.Add(methodName + Arguments(args));
            if (methodName == "startActivity")
                Debug.Log("[android] " + made + " starts " + args[0]);
        }

        /// <summary>Returns the object itself, as Intent's setters do.</summary>
        public T Call<T>(string methodName, params object[] args)
        {
            Call(methodName, args);
            return (T)(object)this;
        }

        public override string ToString() => made + string.Concat(calls.Select(c => "." + c));
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) => made = className;

        /// <summary>A string field gives its name; an object field gives a new object that records where it came from.</summary>
        public T GetStatic<T>(string fieldName)
        {
            if (typeof(T) == typeof(string))
                return (T)(object)fieldName;
            return (T)(object)new AndroidJavaObject { made = made + "." + fieldName };
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return (T)(object)new AndroidJavaObject { made = made + "." + methodName + Arguments(args) };
        }
    }
}
