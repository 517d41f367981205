// Stand-in for UnityEngine.Debug: logs to the console.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogException(Exception exception) => Console.Error.WriteLine(exception);
    }
}
