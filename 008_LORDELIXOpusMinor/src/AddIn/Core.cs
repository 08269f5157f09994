/*
 * Core nests TraceObject, a static relay that passes error, warning, information and debug text to
 * whatever handlers are subscribed to the matching static event. Because the events are static,
 * each subscription applies to every caller. Because the raising methods are internal, code
 * outside the assembly can only listen. A message with no subscriber is dropped silently.
 */
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.Security.Policy;

namespace LORDELIX.Opus.Minor.AddIn
{
    public class Core
    {
        public class TraceObject
        {
            public delegate void Delegate_TraceError(string text);
            public static event Delegate_TraceError TraceError;
            internal static void Error(string text)
            {
                // With no subscriber the event field is null and invoking it would throw
                // NullReferenceException, so this check turns tracing into a no-op.
                if (TraceObject.TraceError != null)
                {
                    TraceError(text);
                }
            }

            public delegate void Delegate_TraceWarning(string text);
            public static event Delegate_TraceWarning TraceWarning;
            internal static void Warning(string text)
            {
                if (TraceObject.TraceWarning != null)
                {
                    TraceWarning(text);
                }
            }

            public delegate void Delegate_TraceInformation(string text);
            public static event Delegate_TraceInformation TraceInformation;
            internal static void Information(string text)
            {
                if (TraceObject.TraceInformation != null)
                {
                    TraceInformation(text);
                }
            }

            public delegate void Delegate_TraceDebug(string text);
            public static event Delegate_TraceDebug TraceDebug;
            internal static void Debug(string text)
            {
                if (TraceObject.TraceDebug != null)
                {
                    TraceDebug(text);
                }
            }
        }
    }
}
