/*
 * Sends every log call to Unity's Debug.Log, LogWarning or LogError, prefixing the message with a
 * type name in bold, colored rich text. Extension methods on object and on UnityEngine.Object use
 * the caller's runtime type name. The UnityEngine.Object overloads also pass the caller as
 * context, so selecting the console entry highlights that object. Static methods taking a Type log
 * without an instance and name the type given. Format variants run string.Format on the message
 * before reaching the private writers.
 */
using System;
using UnityEngine;

namespace Briletia.Helpers {
    /// <summary>
    /// Helper class to extend the Debug.Log with a class name tag and custom colors.<para/>
    /// Also, you can replace the Debug.Log with any other existing logger, simply define the methods by using "LogFormat".<para/>
    /// Use <b>[from another class]</b> --> "object.Log(message)" or "Briletia.Helpers.BriletiaLogger.Regular(typeof(ClassName), message)"
    /// </summary>
    public static class BriletiaLogger {

        /// <summary>
        /// Object overloads send a null context, so the console entry selects nothing in the
        /// editor.
        /// </summary>
        internal static void Log(this object caller, string message) {
            Regular(caller.GetType().Name, message, null);
        }


        internal static void LogWarning(this object caller, string message) {
            Warning(caller.GetType().Name, message, null);
        }


        internal static void LogError(this object caller, string message) {
            Error(caller.GetType().Name, message, null);
        }


        /// <summary>
        /// string.Format throws FormatException if the message names a placeholder index past the
        /// last argument, such as "{1}" with one argument.
        /// </summary>
        internal static void LogFormat(this object caller, string message, params object[] args) {
            Regular(caller.GetType().Name, string.Format(message, args), null);
        }


        internal static void LogWarningFormat(this object caller, string message, params object[] args) {
            Warning(caller.GetType().Name, string.Format(message, args), null);
        }


        internal static void LogErrorFormat(this object caller, string message, params object[] args) {
            Error(caller.GetType().Name, string.Format(message, args), null);
        }





        /// <summary>
        /// Chosen over the object overload whenever the receiver's static type derives from
        /// UnityEngine.Object; the caller itself becomes the console context.
        /// </summary>
        internal static void Log(this UnityEngine.Object caller, string message) {
            Regular(caller.GetType().Name, message, caller);
        }


        internal static void LogWarning(this UnityEngine.Object caller, string message) {
            Warning(caller.GetType().Name, message, caller);
        }


        internal static void LogError(this UnityEngine.Object caller, string message) {
            Error(caller.GetType().Name, message, caller);
        }


        internal static void LogFormat(this UnityEngine.Object caller, string message, params object[] args) {
            Regular(caller.GetType().Name, string.Format(message, args), caller);
        }


        internal static void LogWarningFormat(this UnityEngine.Object caller, string message, params object[] args) {
            Warning(caller.GetType().Name, string.Format(message, args), caller);
        }


        internal static void LogErrorFormat(this UnityEngine.Object caller, string message, params object[] args) {
            Error(caller.GetType().Name, string.Format(message, args), caller);
        }




        /// <summary>
        /// Type.Name omits the namespace, and a generic type shows its arity, such as "IList`1" for
        /// typeof(IList&lt;T&gt;).
        /// </summary>
        public static void Regular(Type type, string message) {
            Regular(type.Name, message, null);
        }


        public static void Warning(Type type, string message) {
            Warning(type.Name, message, null);
        }


        public static void Error(Type type, string message) {
            Error(type.Name, message, null);
        }


        public static void RegularFormat(Type type, string message, params object[] args) {
            Regular(type.Name, string.Format(message, args), null);
        }


        public static void WarningFormat(Type type, string message, params object[] args) {
            Warning(type.Name, string.Format(message, args), null);
        }


        public static void ErrorFormat(Type type, string message, params object[] args) {
            Error(type.Name, string.Format(message, args), null);
        }



        /// <summary>
        /// Injected as placeholder {2} of every header format.
        /// </summary>
        private const string CLASS_COLOR_HEX = "#c843b0ff";



        private static void Regular(string caller, string message, UnityEngine.Object context = null) {
            // Caller "PathHelper" and message "x" produce a bold, colored "PathHelper:" followed
            // by a space and "x".
            Debug.Log(string.Format("<b><color={2}>{0}:</color></b> {1}", caller, message, CLASS_COLOR_HEX), context);
        }


        private static void Warning(string caller, string message, UnityEngine.Object context = null) {
            Debug.LogWarning(string.Format("<b><color={2}>{0}:</color></b> {1}", caller, message, CLASS_COLOR_HEX), context);
        }


        /// <summary>
        /// The error writer differs from the other two only in the Debug method it calls.
        /// </summary>
        private static void Error(string caller, string message, UnityEngine.Object context = null) {
            Debug.LogError(string.Format("<b><color={2}>{0}:</color></b> {1}", caller, message, CLASS_COLOR_HEX), context);
        }
    }
}
