using System;
using System.Collections;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Diagnostics;
using System.Runtime.CompilerServices;

using LORDELIX.Logging.DhTrace;
using LORDELIX.RemoteObject;

namespace LORDELIX.Logging.DhTrace
{
    /// <summary>
    /// Logger for local or remote logging of messages.
    /// To start logging you need to create a debug object with the method <see cref="Logger.CreateDebugObject()"/>. 
    /// If you want to use the static methods you must create one debug object per application.
    /// If you want to have multiple instances to log in the same application you have to create the objects with the method <see cref="Logger.CreateDebugObject(string, string)"/> and specify a port for each instance individually and then you can use the normal <see cref="Logger.SendMessage(string)"/> method.
    /// </summary>
    public class Logger
    {
        #region Properties

        private RemoteObject.CRemoteObject remoteObject;
        private bool initialized;
        private string m_channel = "PM2009";
        private string port = "2009";
        private bool activated = true;

        /// <summary>
        /// Target of the static Send methods. Every constructor overwrites it, so any new Logger
        /// becomes the static target, including one made with the public constructor.
        /// </summary>
        private static Logger _Logger = null;
        /// <summary>
        /// Counts failed remote sends across all instances. Nothing in this class resets it.
        /// </summary>
        public static int m_ExceptionCount = 0;
        private static bool _SendMessages = true;
        /// <summary>
        /// Gets or Sets if messages should be send. If false the send methods will be ignored. (true)
        /// </summary>
        public static bool SendMessages
        {
            get { return Logger._SendMessages; }
            set { Logger._SendMessages = value; }
        }

        /// <summary>
        /// Gets the channel that is used for the static debug object. ("PM2009")
        /// </summary>
        public static string Channel
        {
            get
            {
                if (Logger._Logger != null)
                {
                    return Logger._Logger.m_channel;
                }
                // With no instance yet, this constructs one only to read the default, and that
                // constructor also stores it as the static target.
                return new Logger().m_channel;
            }
        }

        /// <summary>
        /// Gets or Sets if messages should be send.
        /// </summary>
        public bool Activated
        {
            get { return this.activated; }
            set { this.activated = value; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// All constructors chain to this one.
        /// </summary>
        private Logger()
        {
            Logger._Logger = this;
        }

        private Logger(string channel)
            : this()
        {
            m_channel = channel;
        }

        /// <summary>
        /// Create a Logger Instance.
        /// </summary>
        /// <param name="channel"></param>
        /// <param name="port"></param>
        public Logger(string channel, string port)
            : this(channel)
        {
            this.port = port;
        }

        #endregion

        #region Static Methods
        /// <summary>
        /// Creates a Single Debug Object that implements a RemoteObject.CRemoteObject Object with the static Channel "PM2009". 
        /// You must call this method to initialize the remote connection.
        /// </summary>
        public static void CreateDebugObject()
        {
            Logger._Logger = new Logger();
            Logger._Logger.Initialize();
        }

        /// <summary>
        /// Creates a Single Debug Object that implements a RemoteObject.CRemoteObject Object with the given channel. 
        /// You must call this method to initialize the remote connection.
        /// </summary>
        public static void CreateDebugObject(string channel)
        {
            Logger._Logger = new Logger(channel);
            Logger._Logger.Initialize();
        }

        /// <summary>
        /// Creates a Single Debug Object that implements a RemoteObject.CRemoteObject Object with the given channel. 
        /// You must call this method to initialize the remote connection.
        /// </summary>
        public static void CreateDebugObject(string channel, string port)
        {
            Logger._Logger = new Logger(channel, port);
            Logger._Logger.Initialize();
        }

        /// <summary>
        /// Sends the given message to the static debug object that is created.
        /// </summary>
        public static void Send(string message)
        {
            // The local CDHTraceEx log gets the message at Info level even when SendMessages is
            // off or no debug object exists. Send(Exception) does not log locally.
            CDHTraceEx.Log(
            (int)LogLevel.Info,
            "Logger",
            message);
            if (!Logger._SendMessages)
                return;
            if (Logger._Logger != null)
            {

                Logger._Logger.SendMessage(message);
            }
        }

        /// <summary>
        /// Sends the given exception to the static debug object that is created.
        /// </summary>
        public static void Send(Exception ex)
        {
            if (!Logger._SendMessages)
                return;
            if (Logger._Logger != null)
            {
                Logger._Logger.SendMessage(ex.ToString());
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Initializes the remoting connection. Normally you won't need to call this method.
        /// </summary>
        public void Initialize()
        {
            if (!Logger._SendMessages)
                return;
            IpcClientChannel clientChannel = null;


            IDictionary channelProps = new Hashtable();
            // The channel name includes m_channel, so loggers on different channels register
            // separately. A second registration of the same name throws and is swallowed below, so
            // Initialize can still obtain a proxy.
            channelProps["name"] = "IPCChannel_" + m_channel;
            channelProps["portName"] = port;
            channelProps["tokenImpersonationLevel"] =
                System.Security.Principal.TokenImpersonationLevel.Identification.ToString();
            // Set this to false to get around .NET 2.0 Assembly issues.
            channelProps["strictBinding"] = false;
            channelProps["secure"] = true;
            channelProps["exclusiveAdressUse"] = false;

            try
            {

                clientChannel = new IpcClientChannel(channelProps, null);
                ChannelServices.RegisterChannel(clientChannel, true);

                WellKnownClientTypeEntry wktce =
                    new WellKnownClientTypeEntry(typeof(CRemoteObject),
                    "ipc://localhost:" + port + "/RemoteObject.rem");

                RemotingConfiguration.RegisterWellKnownClientType(wktce);

                string uri;
                clientChannel.CreateMessageSink("ipc://localhost:" + port + "/RemoteObject.rem", null, out uri);
            }
            catch { }

            // Activator.GetObject only builds a proxy without contacting the listener. A missing
            // listener therefore shows up as an exception in SendMessage.
            object o = Activator.GetObject(typeof(RemoteObject.CRemoteObject),
                "ipc://localhost:" + port + "/RemoteObject.rem");

            remoteObject = (CRemoteObject)o;

            // Set even when channel registration failed, so SendMessage triggers Initialize at
            // most once per instance.
            this.initialized = true;
        }

        /// <summary>
        /// Sends the given message.
        /// </summary>
        public void SendMessage(string message)
        {
            if (!Logger._SendMessages)
                return;
            if (!this.activated) return; // like SendMessages, but for this object

            // Lets instances from the public constructor send without an explicit Initialize.
            if (!this.initialized)
                this.Initialize();

            try
            {
                Process curProcess = Process.GetCurrentProcess();
                if (remoteObject != null)
                    remoteObject.Request(curProcess.Id, message);

            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                Logger.m_ExceptionCount++;
                // The eleventh failure turns SendMessages off for every instance until it is set
                // true again.
                if (Logger.m_ExceptionCount > 10)
                {
                    Console.WriteLine("Stop Sending Messages from Logger. Exception count was above 100");
                    Logger._SendMessages = false;
                }
            }
        }
        #endregion

        #region Debug cout

        /// <summary>
        /// One counter for all threads and instances, so Enter and Leave calls from different
        /// threads share the indentation.
        /// </summary>
        private static int IndentLevel { get; set; }

        /// <summary>
        /// NoInlining keeps Enter as its own stack frame, which the frame offsets in
        /// GetCurrentMethod rely on.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Enter(int frame = 0)
        {
            // Incremented before formatting, and Leave decrements after formatting, so a matching
            // Enter/Leave pair gets the same indentation. From level 0, both lines carry one
            // space.
            IndentLevel++;
            var msg = String.Format("{0}Enter Method: {1}",GetIndentation(),
                    GetCurrentMethod(frame));
            Send(msg);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Leave(int frame = 0)
        {
            var msg = String.Format("{0}Leave Method: {1}",
                    GetIndentation(), GetCurrentMethod(frame));
            IndentLevel--;
            Send(msg);
        }
        /// <summary>
        /// Writes the complete stack trace with a send call for each method.
        /// </summary>
        public static void LogStackTrace()
        {
            var msg = String.Empty;
            try
            {
                // One message is sent per frame, starting with LogStackTrace itself at frame 0.
                var trace = new StackTrace();

                trace.GetFrame(1);
                foreach (var method in trace.GetFrames())
                {
                    var m = method.GetMethod();
                    msg = String.Format("{0}.{1}", m.ReflectedType.ToString(), m.Name);
                    Logger.Send(msg);
                }
            }
            catch (Exception ex)
            {
               
                Send("Couldn't determine CurrentMethod: " + ex.Message);
            }
        }
        /// <summary>
        /// Reports the method frame + 1 frames above its own. Frame 0 names its direct caller, so
        /// from Enter or Leave, frame 0 names that method itself and frame 1 names the method that
        /// called it. On failure it sends a note and returns an empty string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetCurrentMethod(int frame)
        {
            var sb = String.Empty;

            try
            {
                var trace = new StackTrace();

                var sf = trace.GetFrame(frame + 1);
                var method = sf.GetMethod();
                sb = String.Format("{0}.{1}", method.ReflectedType.ToString(), method.Name);

            }
            catch (Exception ex)
            {

                Send("Couldn't determine CurrentMethod: "+ex.Message);
            }

            return sb;
        }
        /// <summary>
        /// Gets the current indentation for the Cout methods.
        /// </summary>
        /// <returns></returns>
        public static string GetIndentation()
        {
            try
            {
                var sb = string.Empty;
                // Negative levels, left by Leave without Enter, give no indentation.
                if (IndentLevel > 0)
                {
                    // PadRight on an empty string yields IndentLevel spaces, e.g. 3 gives "   ".
                    sb = sb.PadRight(IndentLevel, ' ');
                }

                return sb;
            }
            catch (Exception)
            {

                return string.Empty;
            }
        }
        #endregion



    }
}
