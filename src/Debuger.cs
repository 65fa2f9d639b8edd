/*
 * Wraps Unity logging so every level can be muted through one static switch, and joins any number
 * of arguments into one space-separated message.
 */
using UnityEngine;

namespace Debuger
{
    /// <summary>
    /// 日志输出, _logSwitch 关掉后不再打印
    /// </summary>
    public static class IDebug
    {
        /// <summary>
        /// Public and static, so any code can toggle it at run time; it is checked on every call,
        /// not cached.
        /// </summary>
        public static bool _logSwitch = true;

        public static void Log(params object[] args)
        {
            if (_logSwitch) Debug.Log(join(args));
        }

        public static void LogWarning(params object[] args)
        {
            if (_logSwitch) Debug.LogWarning(join(args));
        }

        public static void LogError(params object[] args)
        {
            if (_logSwitch) Debug.LogError(join(args));
        }

        //参数用空格连起来
        static string join(object[] args)
        {
            // A null array gives "null"; a null element prints as "null", so Log("a", null, 3)
            // prints "a null 3".
            if (args == null) return "null";
            string[] strs = new string[args.Length];
            for (int i = 0; i < args.Length; i++)
            {
                strs[i] = args[i] == null ? "null" : args[i].ToString();
            }
            return string.Join(" ", strs);
        }
    }
}
