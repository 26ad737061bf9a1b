// Stand-in for the maker's logging library Fennorio.Logger, which no package registry serves.
// It holds only the calls the library makes and writes one line per call to standard error.
using System;

namespace Fennorio.Logger
{
    public static class LogHelper
    {
        public static void InfoMessage(Type type, string message, object data = null)
        {
            Write("INFO", type, message, data);
        }

        public static void DebugMessage(Type type, string message, object data)
        {
            Write("DEBUG", type, message, data);
        }

        private static void Write(string level, Type type, string message, object data)
        {
            Console.Error.WriteLine(level + " " + type.Name + ": " + message + (data == null ? "" : " " + data));
        }
    }
}
