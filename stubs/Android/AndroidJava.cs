// Stand-in for Unity's Android Java bridge: no Java runs, calls are recorded in Values and a
// started activity's intent is printed and kept in LastStartedIntent.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public static AndroidJavaObject LastStartedIntent;

        public readonly string className;
        public readonly object[] args;
        // putExtra stores value by extra key; any other call stores its argument(s) by method name.
        public readonly Dictionary<string, object> Values = new Dictionary<string, object>();

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            this.args = args;
        }

        public T Call<T>(string method, params object[] args)
        {
            Call(method, args);
            return As<T>(this);
        }

        public void Call(string method, params object[] args)
        {
            if (method == "putExtra")
            {
                Values[args[0].ToString()] = args[1];
            }
            else
            {
                Values[method] = args.Length == 1 ? args[0] : string.Join(", ", args);
            }
            if (method == "startActivity")
            {
                LastStartedIntent = args[0] as AndroidJavaObject;
                Debug.Log("startActivity: " + LastStartedIntent.Describe());
            }
        }

        public T GetStatic<T>(string field)
        {
            if (typeof(T) == typeof(string))
            {
                return As<T>(className + "." + field);
            }
            return As<T>(new AndroidJavaObject(className + "." + field));
        }

        public T CallStatic<T>(string method, params object[] args)
        {
            return As<T>(new AndroidJavaObject(className + "." + method, args));
        }

        public string Describe()
        {
            return string.Join("; ", Values.Select(v => v.Key + " = " + v.Value));
        }

        // A Uri made by parse prints as the parsed string.
        public override string ToString()
        {
            return args.Length > 0 ? string.Join(", ", args) : className;
        }

        private static T As<T>(object value)
        {
            return value is T t ? t : default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
