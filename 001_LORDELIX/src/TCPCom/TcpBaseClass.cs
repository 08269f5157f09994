using System;
using System.Text;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Net.Sockets;


namespace LORDELIX.TCPCom
{
    /// <summary>
    /// Stellt eine TCP-Basisklasse dar, die sowohl von TCP/IP-Servern als auch -Clients benutzt werden kann.
    /// Unterstützt nun auch sowohl .NET-Socket- als auch TcpClient-Klassen
    /// </summary>
    [Serializable]
    public class TcpBaseClass
    {
        /// <summary>
        /// Die TCP-Verbindung ist aktiv.
        /// </summary>
        protected bool _running;

        /// <summary>
        /// Die TCP-Verbindung ist aufgebaut und bereit.
        /// </summary>
        protected bool _initialized;
        
        /// <summary>
        /// Die Exception des letzten Fehlers
        /// </summary>
        protected Exception _lastException;

        /// <summary>
        /// When true, the public Send and Receive overloads close the connection after each call,
        /// so every request opens a new connection.
        /// </summary>
        protected bool _disconnectAfterRequest = false;
        protected NetworkStream _stream;
        protected Socket _client_Socket;
        protected TcpClient _client_Tcp;

        /// <summary>
        /// Default port. Com_Port falls back to it whenever it is given a value outside 1..65535.
        /// </summary>
        protected int _port = 2010;
        private ComType _comType = ComType.TcpClient;

        private SocketType _socket_Type = SocketType.Stream;
        private ProtocolType _socket_ProtocolType = ProtocolType.Tcp;

        /// <summary>
        /// Die aktuell verwendete Encoding beim Senden/Empfangen von Zeichenketten
        /// </summary>
        protected Encoding _encoding = Encoding.UTF8;

        /// <summary>
        /// Puffergröße, die an die Klasse übergeben wird, für asynchrones Empfangen
        /// </summary>
        protected int _bufferSize = 2048;

        /// <summary>
        /// Erstellt eine neue Instanz des TcpBaseClass-Objekts.
        /// </summary>
        public TcpBaseClass()
        {
        }

        /// <summary>
        /// Erstellt eine neue Instanz des TcpBaseClass-Objekts.
        /// </summary>
        /// <param name="port"></param>
        public TcpBaseClass(int port)
        {
            // Assigned through the property so an invalid port is replaced by 2010 and the
            // connection is flagged for re-initialisation.
            Com_Port = port;
        }

        /// <summary>
        /// Erstellt eine neue Instanz des TcpBaseClass-Objekts.
        /// </summary>
        /// <param name="port"></param>
        public TcpBaseClass(int port, ComType comType)
        {
            Com_Port = port;
            Com_Type = comType;
        }


        #region Properties

        /// <summary>
        /// Gibt die Exception der letzten Fehlermeldung zurück.
        /// </summary>
        [XmlIgnore]
        public Exception Exception_Last
        {
            get { return this._lastException; }
        }
        /// <summary>
        /// Gibt die Nachricht der letzten Exception zurück.
        /// </summary>
        [XmlIgnore]
        public string Exception_LastMessage
        {
            get
            {
                if (this._lastException == null)
                    return string.Empty;
                return this._lastException.Message;
            }
        }
        /// <summary>
        /// Die aktuell verwendete Encoding beim Senden/Empfangen von Zeichenketten
        /// </summary>
        public Encoding Message_Encoding
        {
            get { return _encoding; }
            set { _encoding = value; }
        }
        /// <summary>
        /// Ob nach dem Senden einer Nachricht sofort die Verbindung beendet werden soll.
        /// </summary>
        public bool DisconnectAfterRequest
        {
            get { return this._disconnectAfterRequest; }
            set { this._disconnectAfterRequest = value; }
        }
        /// <summary>
        /// Puffergröße, die an die Klasse übergeben wird, für asynchrones Empfangen
        /// </summary>
        public int BufferSize 
        {
            get { return _bufferSize; }
            // Sizes below 32 are clamped: 10 becomes 32, while 4096 is kept. The receive methods
            // allocate their first buffer with this size, so it must be at least 1.
            set { if (value < 32) { _bufferSize = 32; } else { _bufferSize = value; } }
        }

        /// <summary>
        /// Gibt den zu verwendenden Port an, oder gibt diesen zurück.
        /// </summary>
        public int Com_Port
        {
            get { return this._port; }
            set
            {
                // Only 1..65535 are valid ports. For example, 0, -5 or 70000 all become 2010.
                if (value <= 0 || value > 65535)
                    this._port = 2010;
                else this._port = value;
                // Changing the port resets the ready flag, so the next send or receive calls
                // Initialize and connects to the new port.
                _initialized = false;
            }
        }
        /// <summary>
        /// Gibt den zu verwendenden Kommunikationstyp an, oder gibt diesen zurück.
        /// </summary>
        public ComType Com_Type
        {
            get { return _comType; }
            set
            {
                _comType = value;
                // Resetting the ready flag makes the next call build the connection with the newly
                // selected transport.
                _initialized = false;
            }
        }
        /// <summary>
        /// Gibt den zu verwendenden Socket-Typ bei der Socket-Kommunikation an, oder gibt diesen zurück.
        /// </summary>
        public SocketType Com_Socket_Type
        {
            get { return _socket_Type; }
            // Socket type and protocol are read only when Initialize creates the socket. Unlike
            // port and type, changing them does not reset the ready flag, so they take effect only
            // after the next Initialize.
            set { _socket_Type = value; }
        }
        /// <summary>
        /// Gibt das zu verwendenden Protokoll bei der Socket-Kommunikation an, oder gibt diesen zurück.
        /// </summary>
        public ProtocolType Com_Socket_ProtocolType
        {
            get { return _socket_ProtocolType; }
            set { _socket_ProtocolType = value; }
        }

        #endregion

        /// <summary>
        /// Gibt dem letzten Status des Clients zurück.
        /// </summary>
        [XmlIgnore]
        public bool Running 
        {
            get
            {
                return this._running;
            }
        }

        /// <summary>
        /// Serialisiert das Objekt als xml
        /// </summary>
        protected string Serialize()
        {
            string xmlString = null;
            using (MemoryStream memoryStream = new MemoryStream())
            {
                using (TextWriter writer = new StreamWriter(memoryStream, System.Text.Encoding.UTF8))
                {
                    // The serializer is built for the runtime type, so a derived class such as
                    // TcpClientDH writes its own public settings too.
                    XmlSerializer serializer = new XmlSerializer(this.GetType());
                    serializer.Serialize(writer, this);
                    writer.Flush();
                    // GetBuffer returns the whole internal array, including unused capacity, so
                    // the decoded text can end in NUL characters. They are removed before the
                    // method returns.
                    byte[] memBuffer = memoryStream.GetBuffer();
                    xmlString = System.Text.Encoding.UTF8.GetString(memBuffer);
                    writer.Close();
                    writer.Dispose();
                }
                memoryStream.Close();
                memoryStream.Dispose();
            }
            // A UTF-8 StreamWriter writes a byte order mark first, which decodes to an invisible
            // leading character. If the text does not start with '<', that first character is
            // dropped so the result begins with the XML declaration.
            if (xmlString.Length > 0)
            {
                if (xmlString.Substring(0, 1) != "<")
                {
                    xmlString = xmlString.Substring(1);
                }
            }

            // Strips the NUL padding that comes from the unused part of the memory buffer.
            return xmlString.Replace("\0", null);
        }

        /// <summary>
        /// Deserialisiert ein xml als Objekt
        /// </summary>
        /// <returns></returns>
        protected static object Deserialize(Type objectType, string xmlString)
        {
            object answer = null;
            XmlSerializer serializer = new XmlSerializer(objectType);


            // The string is re-encoded as UTF-8, and the StreamReader detects that encoding when
            // it reads it back.
            byte[] memBuffer = System.Text.Encoding.UTF8.GetBytes(xmlString);
            using (MemoryStream memoryStream = new MemoryStream(memBuffer))
            {
                using (TextReader reader = new StreamReader(memoryStream))
                {
                    // DTDs are prohibited and no resolver is set, so the XML cannot pull in
                    // external entities or files while loading settings.
                    using (XmlReader xmlReader = XmlReader.Create(reader, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
                    {
                        answer = serializer.Deserialize(xmlReader);
                    }
                    reader.Close();
                    reader.Dispose();
                }
                memoryStream.Close();
                memoryStream.Dispose();
            }

            // Null is returned only if the serializer yields null. Malformed XML throws to the
            // caller instead.
            return answer;
        }

    }
}
