/*
 * Logging stubs: every method has an empty body, so calls are discarded.
 */
using System.Net.Sockets;

namespace ScreenTransfer
{
    public class Logging
    {
        public static void LogError(string name, string msg) { }
        public static void LogWarning(string name, string msg) { }
        public static void LogInformation(string name, string msg) { }
    }
}
