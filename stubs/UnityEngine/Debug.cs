// Stand-in for Unity's engine (UnityEngine): Debug. Prints to standard output as "log: ..." and "error: ...".
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine("log: " + Text(message));
        }

        public static void LogError(object message)
        {
            Console.WriteLine("error: " + Text(message));
        }

        private static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }
    }
}
