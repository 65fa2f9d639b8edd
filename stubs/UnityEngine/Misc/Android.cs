// Stand-in for Unity's Android Java bridge: AndroidJavaObject, AndroidJavaClass, AndroidJavaProxy.
// There is no Java here. A plug-in stand-in plays a Java class by registering a handler for its name:
//
//   AndroidJavaClass.RegisterHandler("com.example.Sdk", handler);   // handler : IAndroidHandler
//
// Then, for that class name:
//   new AndroidJavaClass(name).CallStatic<T>(m, args)  ->  handler.Call(theClass, m, args)
//   new AndroidJavaClass(name).GetStatic<T>(field)     ->  handler.Call(theClass, field, null)
//   obj.Call<T>(m, args) or obj.Call(m, args) on an AndroidJavaObject made with new AndroidJavaObject(name)
//                                                      ->  handler.Call(obj, m, args)
// (the target is an AndroidJavaClass for static members; args is null for a field read). The handler's
// result is converted to T (null gives default(T)). A handler returns objects of its classes as
// `new AndroidJavaObject(className)`; calls on a class that has no handler throw AndroidJavaException.
// A proxy (a C# object standing for a Java interface) is called from the "Java side" by
//   proxy.Invoke("methodName", arg1, arg2, ...)
// which calls the proxy's C# method of that name and parameter count by reflection.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public interface IAndroidHandler
    {
        object Call(AndroidJavaObject target, string member, object[] args);
    }

    public sealed class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message) { }
    }

    public class AndroidJavaObject
    {
        internal static readonly Dictionary<string, IAndroidHandler> handlers = new Dictionary<string, IAndroidHandler>();
        readonly string className;

        public AndroidJavaObject(string className) { this.className = className; }

        public void Call(string methodName, params object[] args) => Send(methodName, args ?? new object[0]);
        public T Call<T>(string methodName, params object[] args) => To<T>(Send(methodName, args ?? new object[0]));

        internal object Send(string member, object[] args)
        {
            if (!handlers.TryGetValue(className, out IAndroidHandler h))
                throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
            return h.Call(this, member, args);
        }

        internal static T To<T>(object v)
        {
            if (v == null) return default;
            if (v is T t) return t;
            return (T)Convert.ChangeType(v, typeof(T));
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }

        public static void RegisterHandler(string javaClassName, IAndroidHandler handler) { handlers[javaClassName] = handler; }

        public T CallStatic<T>(string methodName, params object[] args) => To<T>(Send(methodName, args ?? new object[0]));
        public T GetStatic<T>(string fieldName) => To<T>(Send(fieldName, null));
    }

    public class AndroidJavaProxy
    {
        public readonly AndroidJavaClass javaInterface;

        public AndroidJavaProxy(string javaInterface) { this.javaInterface = new AndroidJavaClass(javaInterface); }

        // A Java-side call of the interface method `methodName`: runs the C# method of that name.
        public virtual AndroidJavaObject Invoke(string methodName, params object[] args)
        {
            args ??= new object[0];
            foreach (MethodInfo m in GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (m.Name != methodName) continue;
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length != args.Length) continue;
                var a = new object[ps.Length];
                for (int i = 0; i < ps.Length; i++)
                {
                    Type pt = ps[i].ParameterType;
                    a[i] = args[i] == null || pt.IsInstanceOfType(args[i]) ? args[i] : Convert.ChangeType(args[i], pt);
                }
                try { return m.Invoke(this, a) as AndroidJavaObject; }
                catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
            }
            throw new AndroidJavaException("No such proxy method: " + GetType().Name + "." + methodName + " with " + args.Length + " arguments");
        }
    }
}
