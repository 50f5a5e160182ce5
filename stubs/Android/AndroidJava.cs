// Stand-in for Unity's Android bridge (AndroidJavaClass, AndroidJavaObject): a Java class name is
// looked up as a stand-in .NET class of the same full name, and its members are called by name.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        protected Type _type;
        protected object _instance;

        internal AndroidJavaObject(Type type, object instance) { _type = type; _instance = instance; }

        protected static object Invoke(Type type, object instance, string method, object[] args)
        {
            BindingFlags flags = BindingFlags.Public | (instance == null ? BindingFlags.Static : BindingFlags.Instance);
            // Methods are matched by name and argument count only, taking the first match; Unity's
            // bridge instead picks the Java method by a JNI signature built from the argument
            // types.
            MethodInfo m = type.GetMethods(flags).FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
            if (m == null) throw new Exception("java.lang.NoSuchMethodError: no method with name='" + method + "'");
            object r = m.Invoke(instance, args);
            return r != null && !r.GetType().IsPrimitive && !(r is string) ? new AndroidJavaObject(r.GetType(), r) : r;
        }

        public void Call(string methodName, params object[] args) { Invoke(_type, _instance, methodName, args); }
        public T Call<T>(string methodName, params object[] args) { return (T)Invoke(_type, _instance, methodName, args); }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(Find(className), null) { }

        private static Type Find(string className)
        {
            Type t = typeof(AndroidJavaClass).Assembly.GetType(className);
            if (t == null) throw new Exception("java.lang.ClassNotFoundException: " + className);
            return t;
        }

        public T CallStatic<T>(string methodName, params object[] args) { return (T)Invoke(_type, null, methodName, args); }
    }
}
