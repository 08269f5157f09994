/*
 * Static front for one shared Trace, created lazily on first use with double-checked locking. Each
 * log method first sets the shared AppName and then logs, so that name applies to this message and
 * to all later ones.
 */
namespace LORDELIX.Logging.DhTrace
{
    public class Trace_
    {
        private static readonly object tracelock = new object();
        private static string _path;
        private static Trace m_trace;

        private static Trace trace()
        {
            if (m_trace == null)
            {
                lock (tracelock)
                {
                    if (m_trace == null)
                    {
                        // _path is read only here, and the empty name makes Trace use its default
                        // name.
                        m_trace = new Trace(_path, "");
                    }
                }
            }
            return m_trace;
        }

        public static string Path
        {
            get { return trace().AppPath; }
            set
            {
                // Stored before trace() is called, so an instance created by this call already
                // starts with the new path.
                _path = value;
                trace().AppPath = value;
            }
        }

        public static bool Debug
        {
            set { trace().Debug = value; }
        }

        public static void Error(string text, string appName)
        {
            trace().AppName = appName;
            trace().Error(text);
        }

        public static void DebugMessage(string text, string appName)
        {
            trace().AppName = appName;
            trace().DebugMessage(text);
        }

        public static void Information(string text, string appName)
        {
            trace().AppName = appName;
            trace().Information(text);
        }

        public static void Warning(string text, string appName)
        {
            trace().AppName = appName;
            trace().Warning(text);
        }
    }
}
