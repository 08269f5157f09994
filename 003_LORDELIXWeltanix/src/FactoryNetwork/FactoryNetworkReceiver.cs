using System;
using System.ComponentModel;
using System.Text;
using System.Xml.Serialization;
using System.IO;
using LORDELIX.Weltanix.FactoryNetwork.TwentyTwenty.XML1;
using LORDELIX.Weltanix.FactoryNetwork.TwentyTwenty.XML3;
using LORDELIX.TCPCom;
using LORDELIX.Weltanix.FactoryNetwork.TwentyTwenty;
using System.Xml.Serialization;
using System.Security.Cryptography;
using System.Diagnostics;
using System.Data;
using System.Windows.Forms;
using LORDELIX.Weltanix.FactoryNetwork.TwentyTwenty.XML6;
using LORDELIX.Weltanix.Objects.Database;

namespace LORDELIX.Weltanix.FactoryNetwork
{
    /// <summary>
    /// Provides the complete function set for connection with the Weltanix factory network server
    /// </summary>
    public class FactoryNetworkReceiver
    {
        #region Communication type
        /// <summary>
        /// Represents the communication types
        /// </summary>
        public enum CommTypes
        {
            /// <summary>
            /// Explicit numbering. Both the receive type and the send type start out as
            /// VersionFirst until they are set.
            /// </summary>
            VersionFirst = 1,
            VersionSecond = 2,
            VersionThird = 3
        }
        #endregion
        // ---------------------------------------------------------------------------------
        // Variables 
        // ---------------------------------------------------------------------------------
        #region define variables
        // ---------------------------------------------------------------------------------
        // define static variables
        #region Comm type
        private static CommTypes _comType = CommTypes.VersionFirst;
        #endregion
        #region Server directory
        /// <summary>
        /// These statics are shared by every receiver instance in the process, so setting one on
        /// any instance affects all of them.
        /// </summary>
        private static string _serverDirectory = null;
        #endregion
        #region Send Comm Type
        private static CommTypes _sendComType = CommTypes.VersionFirst;
        #endregion
        #region PDF Dữ Liệu Để Tạo Ra PDF Gửi File Online 
        public static string _PDFMainPathV3 = "";
        public static string _PDFOrderFolderNameV3 = "";
        public static string _PDFOrderFileNameV3 = "";
        public static string _Database = "";
        #endregion
        // ---------------------------------------------------------------------------------
        // define member variables
        // static variables
        #region Trace message
        /// <summary>
        /// Represents the method to handle a trace message
        /// </summary>
        public delegate void Delegate_TraceMessage(int type, string text);
        /// <summary>
        /// Static event, so one subscription gets trace text from every instance. The int is 1 for
        /// information, 2 for warning and 3 for error, as raised by the Trace_ helpers.
        /// </summary>
        public static event Delegate_TraceMessage OnTraceMessage;
        #endregion
        #region XML1
        /// <summary>
        /// Represents the method to hadle the received XML1
        /// </summary>
        public delegate void Delegate_OnReceive_XML1(bool success, LORDELIX.Weltanix.FactoryNetwork.TwentyTwenty.XML1.ORDER order);
        public event Delegate_OnReceive_XML1 OnReceive_XML1;
        #endregion
        #region XML3
        /// <summary>
        /// Represents the method to hadle the received XML3
        /// </summary>
        public delegate void Delegate_OnReceive_XML3(bool success, LORDELIX.Weltanix.FactoryNetwork.TwentyTwenty.XML3.ORDER order);
        public event Delegate_OnReceive_XML3 OnReceive_XML3;
        #endregion
        #region XML6
        /// <summary>
        /// Represents the method to hadle the received XML6
        /// </summary>
        public delegate void Delegate_OnReceive_XML6(bool success, LORDELIX.Weltanix.FactoryNetwork.TwentyTwenty.XML6.FILES files);
        public event Delegate_OnReceive_XML6 OnReceive_XML6;
        #endregion
        #region variables
        private string _host = String.Empty;
        private int _port;
        /// <summary>
        /// Receive step: 1 waits for XML1 and 3 waits for XML3. Each received message and each
        /// non-request Send advance it by one, so the usual order is 1, XML1, 2, Send, 3, XML3, 4.
        /// </summary>
        private int _step = 1;
        /// <summary>
        /// Set by the caller before Receive to read one XML6 file list instead of the step's
        /// message. It is cleared after that single message, or when no XML6 handler is attached.
        /// </summary>
        private bool _nextReceiveIsXML6;
        private string _configPath = String.Empty;
        private TcpClientDH _client;
        private Exception _lastException;
        // Neu la true, chi generate ra PDF va khong gui file den Weltanix, khong duoc set default thi xai false
        private bool _generateOnlyPDF = false;
        private bool _generatePlotFiles = true;

        // _WaitForDWF : Dung lam cho chuong trinh phai doi cho den khi DWF duoc tao xong roi moi lam tiep tuc
        private bool _WaitForDWF = false;

        private string _dwfPrinterName = "Autodesk DWF Writer for 2D";

        /// <summary>
        /// Path for generated production info PDF file
        /// </summary>
        private string _ProdInfoPDFPath = "";

        /// <summary>
        /// The last received order
        /// </summary>
        private LORDELIX.Weltanix.FactoryNetwork.TwentyTwenty.XML1.ORDER _lastReceived_Order = null;
        /// <summary>
        /// The last received positions list
        /// </summary>
        private LORDELIX.Weltanix.FactoryNetwork.TwentyTwenty.XML3.ORDER _lastReceived_Positions = null;

        private string _dwfFileExtension = "dwf";
        #endregion
        #endregion
        // ---------------------------------------------------------------------------------
        #region Constructor
        /// <summary>
        /// Initializes the object
        /// </summary>
        public FactoryNetworkReceiver()
        {
            // Host and port stay unset here, so Start returns false until both are assigned.
            this.DebugMode = false;
        }

        /// <summary>
        /// Initializes the object and sets the host and the port
        /// </summary>
        /// <param name="host">The host</param>
        /// <param name="port">The port</param>
        public FactoryNetworkReceiver(string host, int port)
        {
            this.Host = host;
            this.Port = port;
            this.DebugMode = false;
        }
        #endregion
        // ---------------------------------------------------------------------------------
        #region Properties
        #region Host
        /// <summary>
        /// Represents the host
        /// </summary>
        public string Host
        {
            get { return _host; }
            set { _host = value; }
        }
        #endregion
        #region Port
        /// <summary>
        /// Represents the port
        /// </summary>
        public int Port
        {
            get { return _port; }
            set { _port = value; }
        }
        #endregion
        #region Data set
        /// <summary>
        /// Gets if the host and port are set
        /// </summary>
        public bool Data_Set
        {
            get
            {
                // Both values must be present: a non-empty host and a port above zero. Start and
                // the receive worker test this first.
                if (!String.IsNullOrEmpty(_host) && _port > 0)
                    // value are set
                    return true;
                else
                    // value not set
                    return false;
            }
        }
        #endregion
        #region Last exception
        /// <summary>
        /// Gets the last exceptions which was thrown doing a communication
        /// </summary>
        public Exception LastException
        {
            get { return _lastException; }
        }
        #endregion
        #region Config path
        /// <summary>
        /// Represents the path to the configuration XML file for the client
        /// </summary>
        public string ConfigPath
        {
            get { return _configPath; }
            set { _configPath = value; }
        }
        #endregion
        #region Step
        /// <summary>
        /// Gets the actual receive step
        /// </summary>
        public int Step
        {
            get { return _step; }
        }
        #endregion
        #region Last received order
        /// <summary>
        /// Gets the last received order
        /// </summary>
        public LORDELIX.Weltanix.FactoryNetwork.TwentyTwenty.XML1.ORDER LastReceived_Order
        {
            get { return _lastReceived_Order; }
        }
        #endregion
        #region Last recceived positions
        /// <summary>
        /// Gets the last received positions
        /// </summary>
        public LORDELIX.Weltanix.FactoryNetwork.TwentyTwenty.XML3.ORDER LastReceived_Positions
        {
            get { return _lastReceived_Positions; }
        }
        #endregion
        #region Debug mode
        /// <summary>
        /// Represents if debug mode is active
        /// </summary>
        public bool DebugMode
        {
            get;
            set;
        }
        #endregion
        #region Debug directory
        /// <summary>
        /// Represents the debug directory
        /// </summary>
        public string DebugDirectory
        {
            get;
            set;
        }
        #endregion
        #region Next receive is XML6
        /// <summary>
        /// Gets if the next message the presenter sends will be a XML6
        /// </summary>
        public bool NextReceiveIsXML6
        {
            get { return _nextReceiveIsXML6; }
            set { _nextReceiveIsXML6 = value; }
        }
        #endregion
        #region Static
        #region Server directory
        /// <summary>
        /// Represents the server directory
        /// </summary>
        public static string ServerDirectory
        {
            get { return _serverDirectory; }
            set { _serverDirectory = value; }
        }
        #endregion
        #region Communication type
        /// <summary>
        /// Represents the communition type
        /// </summary>
        public static CommTypes ComType_Receive
        {
            get { return _comType; }
            set { _comType = value; }
        }
        #endregion
        #region Send communication type
        /// <summary>
        /// Represents the communition type
        /// </summary>
        public static CommTypes ComType_Send
        {
            // The getter is private, so outside code can only query the send type through
            // IsFirstVersion, IsSecondVersion and IsThirdVersion.
            private get { return _sendComType; }
            set { _sendComType = value; }
        }
        #endregion
        #endregion
        #region Generate Plot Files
        /// <summary>
        /// Represents if plot files are generated
        /// </summary>
        public bool GeneratePlotFiles
        {
            get { return _generatePlotFiles; }
            set { _generatePlotFiles = value; }
        }
        #endregion

        #region Generate Only PDF
        /// <summary>
        /// Neu la true, chi generate ra PDF va khong gui file den Weltanix, khong duoc set default thi xai false
        /// </summary>
        public bool GenerateOnlyPDF
        {
            get { return _generateOnlyPDF; }
            set { _generateOnlyPDF = value; }
        }
        #endregion

        #region WaitForDWF for generating the new DWF
        /// <summary>
        /// Represents if the program waits until the DWF file has been generated
        /// </summary>
        public bool WaitForDWF
        {
            get { return _WaitForDWF; }
            set { _WaitForDWF = value; }
        }
        #endregion

        #region DWF File Extension
        /// <summary>
        /// DWF File Extension.  In case of need of generating DWFX files, the extension must be "dwfx" for saving. <para />
        /// But the standard extension is "dwf":: <para />
        /// </summary>
        public string DWFFileExtension
        {
            get { return _dwfFileExtension; }
            set { _dwfFileExtension = value; }
        }
        #endregion

        #region Printer Name
        /// <summary>
        /// Printer Name. <para />
        /// </summary>
        public string PrinterName
        {
            get { return _dwfPrinterName; }
            set { _dwfPrinterName = value; }
        }
        #endregion

        #region Production Info PDF Path
        /// <summary>
        /// PDF Path. <para />
        /// </summary>
        public string ProdInfoPDFPath
        {
            get { return _ProdInfoPDFPath; }
            set { _ProdInfoPDFPath = value; }
        }
        #endregion
        #endregion
        // ---------------------------------------------------------------------------------
        #region Communication versions
        /// <summary>
        /// Gets the value that with version is in use
        /// </summary>
        /// <returns></returns>
        public static bool IsFirstVersion()
        {
            return ComType_Send == CommTypes.VersionFirst;
        }

        /// <summary>
        /// Gets the value indicates wether the second version is in use
        /// </summary>
        /// <returns></returns>
        public static bool IsSecondVersion()
        {
            return ComType_Send == CommTypes.VersionSecond;
        }

        /// <summary>
        /// Gets the value indicates wether the third version is in use
        /// </summary>
        /// <returns></returns>
        public static bool IsThirdVersion()
        {
            return ComType_Send == CommTypes.VersionThird;
        }
        #endregion
        // ---------------------------------------------------------------------------------
        #region Methods
        #region Start
        /// <summary>
        /// Starts the communication with the server
        /// </summary>
        public bool Start()
        {
            // Without host and port, no client is created and any previous client is left as it
            // was.
            if (!this.Data_Set)
            {
                FactoryNetworkReceiver.Trace_Information("No data set. fpFactoryNetwork could not start.");
                return false;
            }

            // An existing connection is always closed before a new client is built, so Start can
            // be called again to reconnect.
            if (null != _client)
                // disconnect client
                _client.Disconnect();
            _client = null;

            if (!String.IsNullOrEmpty(this.ConfigPath) && File.Exists(this.ConfigPath))
            {
                // use configuration file
                FactoryNetworkReceiver.Trace_Information(String.Format("Reading configuration from {0}", this.ConfigPath));
                // If reading the file yields no client, the default client below is created
                // instead.
                _client = TcpClientDH.Settings_Read(this.ConfigPath);
            }

            if (null == _client)
                // create client
                _client = new TcpClientDH();

            // set values
            FactoryNetworkReceiver.Trace_Information(String.Format("Starting fpFactoryNetwork with Server={0} and Port={1}", this.Host, this.Port));
            // Host and port set on this object always override whatever the configuration file
            // held.
            _client.Com_Server = this.Host;
            _client.Com_Port = this.Port;

            // Start returns the result of Initialize. No receive is started here.
            return _client.Initialize();
        }
        #endregion
        #region Stop
        /// <summary>
        /// Stops the communication with the server
        /// </summary>
        public void Stop()
        {
            // Errors from Disconnect are swallowed so that Stop always ends with the client
            // cleared.
            try
            {
                FactoryNetworkReceiver.Trace_Information("Stopping fpFactoryNetwork");

                if (null != _client)
                    // disconnect client
                    _client.Disconnect();
            }
            catch(Exception)
            { }
            _client = null;
        }
        #endregion
        #region Reset
        /// <summary>
        /// Resets the object
        /// </summary>
        public void Reset()
        {
            FactoryNetworkReceiver.Trace_Information("Resetting fpFactoryNetwork");
            this.Stop();

            // Clearing host and port makes Data_Set false, so Start fails until they are set
            // again. Step and the last received objects are kept.
            _host = String.Empty;
            _port = 0;
        }
        #endregion
        #region Receive
        #region Receive
        /// <summary>
        /// An asynchron method to receive a XML message from the server
        /// </summary>
        /// 
        public void Receive()
        {
            // When the needed handler is missing, no worker is started and nothing is read here.
            if (_nextReceiveIsXML6)
            {
                // The XML6 flag is dropped here as well, so the next Receive goes back to the
                // step-based message.
                if (null == OnReceive_XML6)
                {
                    // reset value
                    _nextReceiveIsXML6 = false;
                    // no event handler to notify
                    return;
                }
            }
            else
            {
                // Only steps 1 and 3 are checked for a handler. For any other step the worker is
                // started anyway.
                switch (_step)
                {
                    case 1:
                        if (null == OnReceive_XML1)
                        {
                            // no event handler to notify
                            return;
                        }
                        break;
                    case 3:
                        if (null == OnReceive_XML3)
                        {
                            // no event handler to notify
                            return;
                        }
                        break;
                }
            }

            // The read runs on a thread-pool thread, and every OnReceive_ event is raised from
            // there. Windows Forms handlers must marshal to the UI thread themselves.
            BackgroundWorker bwReceive = new BackgroundWorker();
            bwReceive.WorkerSupportsCancellation = true;
            bwReceive.DoWork += new DoWorkEventHandler(bwReceive_DoWork);
            bwReceive.RunWorkerAsync();
        }
        #endregion
        #region bwReceive_DoWork
        /// <summary>
        /// For the method <see cref="Receive()"/>
        /// </summary>
        private void bwReceive_DoWork(object sender, DoWorkEventArgs e)
        {
            // Host or port were cleared after Receive was called. The waiting handler is told of
            // the failure with a null result, and the step is not advanced.
            if (!this.Data_Set)
            {
                if (_nextReceiveIsXML6)
                {
                    if (null != OnReceive_XML6)
                    {
                        // reset value
                        _nextReceiveIsXML6 = false;
                        // call event to cancel
                        this.OnReceive_XML6(false, null);
                    }
                }
                else
                {
                    switch (_step)
                    {
                        case 1:
                            if (null != OnReceive_XML1)
                                // call event to cancel
                                this.OnReceive_XML1(false, null);
                            break;
                        case 3:
                            if (null != OnReceive_XML3)
                                // call event to cancel
                                this.OnReceive_XML3(false, null);
                            break;
                    }
                }
            }
            else
            {
                // receive file
                bool success = false;
                // Reads until either closing tag arrives, which covers both order messages and
                // file lists. success reports only the read itself.
                String receivedMessage = _client.Receive(out success, new String[] { "</order>", "</files>" }, true, true);
                
                try
                {
                    if (_nextReceiveIsXML6)
                    {
                        // write file for debug
                        SaveDebugFile("xml6_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".xml", receivedMessage);
                        FactoryNetworkReceiver.Trace_Information("Received XML6: " + receivedMessage);
                    }
                    else
                    {
                        // what should received
                        // write file for debug
                        switch (_step)
                        {
                            case 1:
                                SaveDebugFile("xml1_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".xml", receivedMessage);
                                // _Deserialize returns null instead of throwing on XML it cannot
                                // read. success can therefore stay true while the stored order is
                                // null, and handlers must check both.
                                _lastReceived_Order = this.Deserialize_Message(typeof(LORDELIX.Weltanix.FactoryNetwork.TwentyTwenty.XML1.ORDER), receivedMessage) as LORDELIX.Weltanix.FactoryNetwork.TwentyTwenty.XML1.ORDER;
                                FactoryNetworkReceiver.Trace_Information("Received XML1: " + receivedMessage);
                                break;
                            case 3:
                                SaveDebugFile("xml3_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".xml", receivedMessage);
                                _lastReceived_Positions = this.Deserialize_Message(typeof(LORDELIX.Weltanix.FactoryNetwork.TwentyTwenty.XML3.ORDER), receivedMessage) as LORDELIX.Weltanix.FactoryNetwork.TwentyTwenty.XML3.ORDER;
                                FactoryNetworkReceiver.Trace_Information("Received XML3: " + receivedMessage);
                                break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any failure while writing the debug copy or tracing ends up here and turns
                    // success false, but the step still advances below.
                    FactoryNetworkReceiver.Trace_Error(ex.ToString());

                    // save last exception
                    _lastException = ex;

                    success = false;
                }

                // step up
                if (_nextReceiveIsXML6)
                {
                    // reset value
                    _nextReceiveIsXML6 = false;

                    // The flag is already cleared, so a handler may set it again and call Receive
                    // for another file list.
                    if (OnReceive_XML6 != null)
                    {
                        // deserialize XML6 to order object
                        LORDELIX.Weltanix.FactoryNetwork.TwentyTwenty.XML6.FILES files = this.Deserialize_Message(typeof(LORDELIX.Weltanix.FactoryNetwork.TwentyTwenty.XML6.FILES), receivedMessage) as LORDELIX.Weltanix.FactoryNetwork.TwentyTwenty.XML6.FILES;

                        // files is null when the message is not a valid XML6, even if success is
                        // true.
                        this.OnReceive_XML6(success, files);
                    }
                }
                else
                {
                    // what should received
                    switch (_step)
                    {
                        case 1:
                            // The step is advanced before the handler runs, so the handler sees
                            // the next step and can call Send or Receive directly.
                            _step++;
                            if (OnReceive_XML1 != null)
                            {
                                OnReceive_XML1(success, _lastReceived_Order);
                            }
                            break;
                        case 3:
                            _step++;
                            if (OnReceive_XML3 != null)
                            {
                                OnReceive_XML3(success, _lastReceived_Positions);
                            }
                            break;
                    }
                }
                
            }
        }
        #endregion
        #region Deserialize_Message
        /// <summary>
        /// For the method <see cref="Receive()"/>. Deserializes the received message to an order object.
        /// </summary>
        /// <param name="type">The type of the order object</param>
        /// <param name="message">The received XML message</param>
        /// <returns>An order object that contains the receives values</returns>
        private object Deserialize_Message(Type type, String message)
        {
            return _Deserialize(type, message);
        }
        #endregion
        #region _Deserialize
        /// <summary>
        /// Converts a XML string to a object of a specified type
        /// </summary>
        /// <param name="type">The type of the object the XML string should be converted to</param>
        /// <param name="xmlString">The XML string</param>
        /// <returns>The object of the specified type</returns>
        public static object _Deserialize(Type type, string xmlString)
        {
            // Any failure, including malformed XML or a root element that does not match the type,
            // returns null instead of throwing. Send relies on this to test a message's type.
            object result = null;
            try
            {
                XmlSerializer serializer = new XmlSerializer(type);
                // The string is encoded as UTF-8 and read back through a StreamReader, whose
                // default decoding is also UTF-8.
                byte[] arr = System.Text.Encoding.UTF8.GetBytes(xmlString);
                using (MemoryStream ms = new MemoryStream(arr))
                {
                    using (System.IO.TextReader reader = new StreamReader(ms))
                    {
                        result = serializer.Deserialize(reader);
                        reader.Close();
                        reader.Dispose();
                    }
                    ms.Close();
                    ms.Dispose();
                }
            }
            catch
            {
                result = null;
            }

            return result;
        }
        #endregion
        #endregion
        #region Send
        #region Send
        /// <summary>
        /// Sends a message to the factory communication server
        /// </summary>
        /// <param name="message">The message which should be sent</param>
        /// <returns>A boolean value indicates success</returns>
        public bool Send(String message)
        {
            // Every sent message advances the step, except one that parses as an XML5 REQUEST,
            // which is undone below. Example: at step 2, sending a request leaves 2 and sending
            // anything else gives 3, so the next Receive expects XML3.
            _step++;
            // deserialize to get type
            try
            {
                // This deserialization is only a type test. The message itself is sent unchanged.
                if (FactoryNetworkReceiver._Deserialize(typeof(LORDELIX.Weltanix.FactoryNetwork.TwentyTwenty.XML5.REQUEST), message) != null)
                {
                    _step--;
                }
            }
            catch
            { }

            // Tracing and the step change happen before the client check, so they take effect even
            // when nothing is sent.
            FactoryNetworkReceiver.Trace_Information("Sending message to server: " + message);

            // check client
            if (null == _client)
                // no client defined
                return false;

            return _client.Send(message);
        }
        #endregion
        #region Send_Abort
        /// <summary>
        /// Builds an ABORT with the given cause and passes it through Send, so Send's step rule
        /// applies to it.
        /// </summary>
        public void Send_Abort(ABORTCause cause)
        {
            // create abort object
            ABORT abort = new ABORT();
            abort.cause = cause;
            // serialize object to string
            String message = String.Empty;
            XmlSerializer serializer = new XmlSerializer(typeof(LORDELIX.Weltanix.FactoryNetwork.TwentyTwenty.ABORT));
            using (MemoryStream ms = new MemoryStream())
            {
                serializer.Serialize(ms, abort);
                message = System.Text.Encoding.UTF8.GetString(ms.ToArray()).TrimStart('\uFEFF');
                ms.Close();
                ms.Dispose();
            }
            // send message
            this.Send(message);
        }
        #endregion
        #endregion
        #region Misc
        #region Serialze_Object
        /// <summary>
        /// Serializes a object to a XML string
        /// </summary>
        /// <param name = "value">The object which should be serialized</param>
        /// <returns>A string object which contains the serialized XML.</returns>
        public static string Serialze_Object(Type type, object value)
        {
            // Throws if the type cannot be serialized, because unlike _Deserialize there is no
            // catch here.
            string result = null;
            using (MemoryStream memoryStream = new MemoryStream())
            {
                using (System.IO.TextWriter streamWriter = new StreamWriter(memoryStream, System.Text.Encoding.UTF8))
                {
                    XmlSerializer xmlSerializer = new XmlSerializer(type);
                    xmlSerializer.Serialize(streamWriter, value);
                    streamWriter.Flush();
                    // GetBuffer returns the whole internal buffer, including unused capacity as
                    // zero bytes. Those bytes decode to NUL characters, which are removed on
                    // return.
                    var buffer = memoryStream.GetBuffer();
                    result = System.Text.Encoding.UTF8.GetString(buffer);
                    streamWriter.Close();
                    streamWriter.Dispose();
                }
                memoryStream.Close();
                memoryStream.Dispose();
            }

            // The UTF-8 writer emits a byte-order mark, which decodes to one character in front of
            // the '<'. It is cut off here.
            if (result.Length > 0 && result.Substring(0, 1) != "<")
                result = result.Substring(1);

            return result.Replace("\0", null);
        }
        #endregion
        #endregion
        #region Various
        #region Trace messages
        /// <summary>
        /// Level 1 means information, 2 warning and 3 error. Each helper does nothing when nobody
        /// is subscribed.
        /// </summary>
        public static void Trace_Information(String text)
        {
            if (null == OnTraceMessage)
                return;
            OnTraceMessage(1, text);
        }
        public static void Trace_Warning(String text)
        {
            if (null == OnTraceMessage)
                return;
            OnTraceMessage(2, text);
        }
        public static void Trace_Error(String text)
        {
            if (null == OnTraceMessage)
                return;
            OnTraceMessage(3, text);
        }
        #endregion
        #region SaveDebugFile
        /// <summary>
        /// Writes only in debug mode. A failed directory creation is ignored, but the write below
        /// then throws to the caller. On the receive worker that exception is caught and marks the
        /// message failed.
        /// </summary>
        public void SaveDebugFile(string fileName, string text)
        {
            if (!this.DebugMode)
                return;

            if (!LORDELIX.IO.Directory.Exists(this.DebugDirectory))
            {
                // try to create directory
                try
                {
                    LORDELIX.IO.Directory.CreateDirectory(this.DebugDirectory);
                }
                catch (Exception)
                { }
            }

            // save file
            String filePath = this.DebugDirectory + Path.DirectorySeparatorChar + fileName;
            // An existing file with the same name is deleted first. A failed delete is ignored,
            // because the writer opens with append set to false and overwrites anyway.
            if (File.Exists(filePath))
            {
                try
                {
                    File.Delete(filePath);
                }
                catch { }
            }
            using (StreamWriter writer = new StreamWriter(filePath, false))
            {
                writer.Write(text);
                writer.Close();
                writer.Dispose();
            }
        }
        #endregion
        #region MD% checksum file
        /// <summary>
        /// Gets the MD% checksum from a given file
        /// </summary>
        /// <param name="filePath">The path to the file</param>
        /// <returns>The MD5 checksum</returns>
        public static string MD5_FileGet(ref String filePath)
        {
            // Once the copy has succeeded, filePath points to the temporary copy, so afterwards
            // the caller works on the copy, not the source. Any failure returns null.
            String result = null;
            try
            {
                // copy file to temp to prevent new files
                string tempPath = Environment.GetEnvironmentVariable("TEMP") + Path.DirectorySeparatorChar + Path.GetFileName(filePath);
                if (System.IO.File.Exists(tempPath))
                    System.IO.File.Delete(tempPath);
                System.IO.File.Copy(filePath, tempPath);

                // set new path
                filePath = tempPath;

                result = MD5_Get(filePath);
            }
            catch { result = null; }

            return result;
        }

        /// <summary>
        /// Gets the MD% checksum from a given file
        /// </summary>
        /// <param name="filePath">The path to the file</param>
        /// <param name="copyToTemp">This states if the file is copied to temp before using</param>
        /// <returns>The MD5 checksum</returns>
        public static string MD5_FileGet(String filePath, bool copyToTemp)
        {
            if (copyToTemp)
            {
                return FactoryNetworkReceiver.MD5_FileGet(ref filePath);
            }
            else
            {
                // Without the copy, exceptions from MD5_Get are not caught and reach the caller.
                return MD5_Get(filePath);
            }
        }

        /// <summary>
        /// Gets the MD5 checksum from a given file
        /// </summary>
        /// <param name="filePath">The path to the file</param>
        /// <returns>The MD5 checksum</returns>
        public static string MD5_Get(String filePath)
        {
            String result = null;
            using (FileStream reader = File.OpenRead(filePath))
            {
                MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
                byte[] hashBytes = md5.ComputeHash(reader);
                reader.Close();
                reader.Dispose();

                // The hash comes out as 32 lowercase hex digits without separators. For example,
                // bytes 0A and FF become "0aff".
                result = BitConverter.ToString(hashBytes).Replace("-", "").ToLower();
            }

            return result;
        }

        /// <summary>
        /// Checks if the chache file corresponds with the checksum
        /// </summary>
        /// <param name="checksum">THe expeceted checksum</param>
        /// <param name="filePath">The file path to the file</param>
        /// <returns>Boolean value indicaes if the checksum matches</returns>
        public static bool MD5_FileCheck(String checksum, ref String filePath)
        {
            // An empty expected checksum never matches. The comparison ignores case, so an
            // upper-case checksum also matches. Afterwards filePath points to the temporary copy.
            if (String.IsNullOrEmpty(checksum))
                return false;

            String realChecksum = FactoryNetworkReceiver.MD5_FileGet(ref filePath);
            if (String.IsNullOrEmpty(realChecksum))
                return false;

            if (String.Compare(realChecksum, checksum, true) != 0)
                return false;

            return true;
        }
        #endregion
        #endregion
        #endregion
    }
}
