/*
 * Writes one-line console messages tagged [D], [I] or [E], each prefixed with the sender's type
 * name and the calling method; errors go to standard error instead of standard output.
 */
using System;

namespace TheInfiniteBlack.Library
{
    /// <summary>
    /// Console logging. Callers check Debug themselves before building debug messages.
    /// </summary>
    public static class Log
    {
        public static bool Debug { get; set; }

        public static void D(object sender, string method, string message)
        {
            Console.WriteLine("[D] " + GetName(sender) + "." + method + ": " + message);
        }

        public static void I(object sender, string method, string message)
        {
            Console.WriteLine("[I] " + GetName(sender) + "." + method + ": " + message);
        }

        public static void E(object sender, string method, Exception ex)
        {
            // Concatenating the exception uses its ToString, so the line includes the exception
            // type, message and stack trace.
            Console.Error.WriteLine("[E] " + GetName(sender) + "." + method + ": " + ex);
        }

        /// <summary>
        /// Uses the runtime type's short name, without namespace, so a subclass logs under its own
        /// name.
        /// </summary>
        private static string GetName(object sender)
        {
            return sender.GetType().Name;
        }
    }
}
