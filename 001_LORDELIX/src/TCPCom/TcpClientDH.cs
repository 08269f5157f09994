/*
 * Connects to a server over a raw Socket or a TcpClient, chosen by Com_Type, sends encoded strings
 * and reads the replies back into strings. Initialize first calls Disconnect and then connects.
 * Every public send and receive method calls Initialize whenever _initialized is false, so
 * changing Com_Server, Com_Port or Com_Type makes the next call reconnect. The _internalCall flag
 * lets the combined send-and-receive methods call the one-argument Send without it disconnecting
 * before the reply is read. Errors while connecting, sending or receiving are caught, stored in
 * _lastException and reported through OnShowToolTip.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Net.Sockets;
using System.Net;


namespace LORDELIX.TCPCom
{
    /// <summary>
    /// Stellt einen TCP-Client dar, die Nachrichten an einen entsprechenden Server senden kann.
    /// </summary>
    [Serializable]
    public class TcpClientDH : TcpBaseClass
    {
        /// <summary>
        /// Signature of OnConnectionLost; Disconnect raises it only while a connection is marked
        /// initialized.
        /// </summary>
        public delegate void Delegate_OnConnectionLost();
        /// <summary>
        /// Every call in this class passes 3 as type; caption and message are ready-made texts for
        /// display.
        /// </summary>
        public delegate void Delegate_OnShowTooltip(int type, string caption, string message);

        /// <summary>
        /// Das Ereignis wird aufgerufen, wenn die Verbindung unterbrochen wurde.
        /// </summary>
        public event Delegate_OnConnectionLost OnConnectionLost;
        /// <summary>
        /// Das Ereignis wird aufgerufen, wenn die Klasse eine Fehlermedung ausgeben möchte
        /// </summary>
        public event Delegate_OnShowTooltip OnShowToolTip;

        /// <summary>
        /// Kennzeichnet einen Aufruf aus einer anderen Sende-Methode dieser Klasse.
        /// </summary>
        private bool _internalCall;

        /// <summary>
        /// Die Serveradresse des TcpClient-Objekts.
        /// </summary>
        private string _server = "localhost";

        /// <summary>
        /// Erstellt eine neue Instanz des TcpClient-Objekts.
        /// </summary>
        public TcpClientDH()
        {

        }
        /// <summary>
        /// Erstellt eine neue Instanz des TcpClient-Objekts.
        /// </summary>
        /// <param name="server">Die zu verwendende Serveradresse</param>
        /// <param name="port">Der zu verwendende Port</param>
        public TcpClientDH(string server, int port)
        {
            // Both setters clear _initialized and open nothing; the connection is made lazily by
            // the first Send or Receive.
            Com_Server = server;
            Com_Port = port;
        }
        /// <summary>
        /// Erstellt eine neue Instanz des TcpClient-Objekts.
        /// </summary>
        /// <param name="server">Die zu verwendende Serveradresse</param>
        /// <param name="port">Der zu verwendende Port</param>
        public TcpClientDH(string server, int port, ComType comType)
        {
            // Com_Type is set after server and port, and it also clears _initialized, so the
            // chosen transport is used on the first Initialize.
            Com_Server = server;
            Com_Port = port;
            Com_Type = comType;
        }

        /// <summary>
        /// Gibt die zu verwendende Serveradresse an, oder gibt diese zurück.
        /// </summary>
        public string Com_Server 
        {
            get
            {
                return _server;
            }
            set
            {
                // Null and empty fall back to "localhost"; other strings, whitespace included, are
                // kept unchanged and only checked when Initialize resolves them.
                if (string.IsNullOrEmpty(value))
                {
                    _server = "localhost";
                }
                else
                {
                    _server = value;
                }
                // Clearing the flag makes the next Send or Receive call Initialize, which drops
                // the old connection and connects to the new address.
                _initialized = false;
            }
        }
        
        /// <summary>
        /// Initialisiert die TCP/IP-Verbindung
        /// </summary>
        /// <returns></returns>
        public bool Initialize()
        {
            // Cleared before Disconnect so that a deliberate reinitialization does not raise
            // OnConnectionLost.
            _initialized = false;
            // Closes any previous Socket or TcpClient so that a reconnect replaces the old handles
            // instead of keeping them alongside.
            this.Disconnect();

            switch (this.Com_Type)
            {
                case ComType.Socket:
                    try
                    {
                        // Takes the first address DNS returns; an empty address list throws inside
                        // this try and is handled by the general catch.
                        IPEndPoint remoteEP = new IPEndPoint(Dns.GetHostEntry(_server).AddressList[0], _port);
                        // Create a TCP/IP  socket.
                        _client_Socket = new Socket(remoteEP.AddressFamily, Com_Socket_Type, Com_Socket_ProtocolType);
                        // Connect blocks until connected or failed; on failure _initialized stays
                        // false.
                        _client_Socket.Connect(remoteEP);
                        _initialized = true;
                    }
                    catch (SocketException sEx)
                    {
                        _lastException = sEx;
                        // The Winsock error code is put into the message text, because handlers
                        // only receive strings.
                        ShowMessage(3,"Fehler bei der Initialisierung des TCP/IP-Clients", "ErrorCode: " + sEx.ErrorCode.ToString()
                            + Environment.NewLine + sEx.Message);
                    }
                    catch (Exception ex)
                    {
                        _lastException = ex;
                        ShowMessage(3, "Fehler bei der Initialisierung des TCP/IP-Clients", ex.Message);
                    }
                    break;
                case ComType.TcpClient:
                    try
                    {
                        // This TcpClient constructor resolves the name and connects synchronously;
                        // the stream is kept for Send_OverTcpClient.
                        _client_Tcp = new TcpClient(_server, _port);
                        _stream = _client_Tcp.GetStream();
                        _initialized = true;
                    }
                    catch (SocketException sEx)
                    {
                        _lastException = sEx;
                        ShowMessage(3,"Fehler bei der Initialisierung des TCP/IP-Clients", "ErrorCode: " + sEx.ErrorCode.ToString()
                            + Environment.NewLine + sEx.Message);
                    }
                    catch (Exception ex)
                    {
                        _lastException = ex;
                        ShowMessage(3, "Fehler bei der Initialisierung des TCP/IP-Clients", ex.Message);
                    }
                    break;
            }
            // _running mirrors the result, so after a failure both flags are false and the next
            // send or receive tries Initialize again.
            this._running = _initialized;
            return _initialized;
        }

        /// <summary>
        /// Trennt die aktuell bestehende Verbindung
        /// </summary>
        public void Disconnect()
        {
            // Fires only for a connection that was marked initialized, so calling Disconnect
            // again, or the call from Initialize, raises no event. Handlers run before the objects
            // are closed.
            if (_initialized && OnConnectionLost != null)
            {
                OnConnectionLost();
            }
            if (_client_Socket != null)
            {
                // Each cleanup step ignores its own exception so that the later steps and the flag
                // reset still run.
                try { _client_Socket.Disconnect(false); }
                catch { }
                _client_Socket = null;
            }
            if (_client_Tcp != null)
            {
                // The stream belongs to the TcpClient path and is released only together with it.
                if (_stream != null)
                {
                    try { _stream.Close(); }
                    catch { }
                    try { _stream.Dispose(); }
                    catch { }
                    _stream = null;
                }
                try { _client_Tcp.Close(); }
                catch { }
                _client_Tcp = null;
            }
            // Flags are reset last, so the instance reads as disconnected even if a close call
            // above threw.
            this._running = false;
            this._initialized = false;
        }
        /// <summary>
        /// Ruft die externe Klasse auf, die für die Anzeige einer Nachricht zuständig ist.
        /// </summary>
        /// <param name="caption"></param>
        /// <param name="message"></param>
        private void ShowMessage(int type, string caption, string message)
        {
            // Without a handler, messages are dropped and errors are visible only through
            // Exception_Last.
            if (OnShowToolTip != null)
            {
                OnShowToolTip(type, caption, message);
            }
        }

        /// <summary>
        /// Sendet ein Nachricht zum Zielserver (ohne auf eine Server-Antwort zu warten)
        /// </summary>
        /// <returns>erfolgreich verarbeitet</returns>
        public bool Send(string message)
        {
            bool success = false;
            // With no connection yet, Initialize runs first; if it fails, nothing is sent and
            // false is returned.
            if (!this._initialized)
            {
                if (!this.Initialize())
                {
                    return false;
                }
            }

            switch (this.Com_Type)
            {
                case ComType.Socket:
                    success = Send_OverSocket(message);
                    break;
                case ComType.TcpClient:
                    success = Send_OverTcpClient(message);
                    break;
                // Any ComType other than the two named values goes through the Socket path.
                default:
                    success = Send_OverSocket(message);
                    break;
            }
            // The combined methods set _internalCall, so the connection stays open for the reply;
            // only direct calls disconnect here.
            if (!_internalCall && _disconnectAfterRequest)
            {
                this.Disconnect();
            }
            return success;
        }
        /// <summary>
        /// Sendet eine Nachricht zum zugewiesenen TCP-Server und wartet auf eine Reaktion
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public string Send_WithAnswer(string message, out bool success)
        {
            // Set before anything else so that the nested Send below does not disconnect. Every
            // exit path must reset it, including the early return after a failed Initialize.
            _internalCall = true;
            string answer = string.Empty;

            if (!this._initialized)
            {
                if (!this.Initialize())
                {
                    this._internalCall = false;
                    success = false;
                    return answer;
                }
            }

            // A null or empty message is replaced by a single NUL character, so the send still
            // writes data.
            if (string.IsNullOrEmpty(message)) message = "\0";
            success = this.Send(message);
            if (success)
            {
                // Called without end strings, so TcpClient mode reads with Receive_OverTcpClient;
                // Receive also sees _internalCall and keeps the connection open.
                answer = Receive(out success);
            }

            _internalCall = false;
            // With DisconnectAfterRequest set, the connection is closed whether or not sending and
            // receiving succeeded.
            if (this._disconnectAfterRequest)
            {
                this.Disconnect();
            }
            return answer;

        }


        /// <summary>
        /// Sendet eine Nachricht zum zugewiesenen TCP-Server und empfängt optional die Antwort
        /// </summary>
        /// <returns></returns>
        public string Send(string message, bool receiveAnswer, out bool success)
        {
            // Same flow as Send_WithAnswer, but reading is optional; when receiveAnswer is false,
            // an empty string is returned and success reflects only the send.
            _internalCall = true;
            string answer = string.Empty;

            if (!this._initialized)
            {
                if (!this.Initialize())
                {
                    this._internalCall = false;
                    success = false;
                    return answer;
                }
            }
            if (string.IsNullOrEmpty(message)) message = "\0";
            success = this.Send(message);
            if (success)
            {
                if (receiveAnswer)
                {
                    answer = Receive(out success);
                }
            }

            _internalCall = false;
            if (this._disconnectAfterRequest)
            {
                this.Disconnect();
            }
            return answer;

        }
        /// <summary>
        /// Sendet ein Nachricht zum Zielserver (ohne auf eine Server-Antwort zu warten)
        /// </summary>
        /// <returns>erfolgreich verarbeitet</returns>
        private bool Send_OverSocket(string message)
        {
            bool success = false;
            try
            {
                // Uses _client_Socket as it stands; if it is null, the general catch records the
                // exception.
                this._client_Socket.Send(Core.GetEncoding(_encoding).GetBytes(message));
                success = true;
            }
            catch (SocketException sEx)
            {
                this._lastException = sEx;
                ShowMessage(3, "Fehler beim Senden über TCP/IP", "ErrorCode: " + sEx.ErrorCode.ToString()
                    + Environment.NewLine + sEx.Message);
                // Only error code 10053 drops the connection, so the next call reinitializes;
                // after any other socket error the connection state stays as it was.
                if (sEx.ErrorCode == 10053)
                {
                    this.Disconnect();
                }
            }
            catch (Exception ex)
            {
                this._lastException = ex;
                ShowMessage(3, "Fehler beim Senden über TCP/IP", ex.Message);
            }
            return success;
        }
        private bool Send_OverTcpClient(string message)
        {
            bool success = false;
            try
            {
                // The encoding comes from Core.GetEncoding applied to Message_Encoding; receiving
                // decodes the same way.
                Byte[] data = Core.GetEncoding(_encoding).GetBytes(message);

                // Send the message to the connected TcpServer. 
                _stream.Write(data, 0, data.Length);
                success = true;
            }
            catch (SocketException sEx)
            {
                this._lastException = sEx;
                ShowMessage(3, "Fehler beim Senden über TCP/IP", "ErrorCode: " + sEx.ErrorCode.ToString()
                    + Environment.NewLine + sEx.Message);
            }
            catch (Exception ex)
            {
                // With _client_Tcp already null, Disconnect just resets the flags so the next send
                // reinitializes, and the exception is not recorded. Write failures of a
                // NetworkStream usually arrive as IOException and land here, not in the
                // SocketException catch.
                if (this._client_Tcp == null)
                {
                    this.Disconnect();
                }
                else
                {
                    this._lastException = ex;
                    ShowMessage(3, "Fehler beim Senden über TCP/IP", ex.Message);
                    // The connection is kept when the TcpClient still reports Connected, so a send
                    // error alone does not force a reconnect.
                    if (!this._client_Tcp.Connected)
                    {
                        this.Disconnect();
                    }
                }
            }
            return success;
        }

        /// <summary>
        /// Empfängt eine Nachricht vom zugewiesenen TCP-Server
        /// </summary>
        /// <returns></returns>
        public string Receive(out bool success, string[] asEndString = null, bool bIgnoreCase = false, bool bIgnoreTrailingBreaks = false)
        {
            string answer = string.Empty;
            // success stays false when Initialize fails, and an empty string is returned.
            success = false;
            if (!this._initialized)
            {
                if (!this.Initialize())
                {
                    return answer;
                }
            }
            switch (this.Com_Type)
            {
                case ComType.Socket:
                    answer = Receive_OverSocket(out success);
                    break;
                case ComType.TcpClient:
                    // End strings are used only in TcpClient mode; the Socket path ignores them
                    // and reads whatever is queued.
                    if (asEndString == null || asEndString.Length == 0)
                    {
                        answer = Receive_OverTcpClient(out success);
                    }
                    else
                    {
                        answer = this.ReceiveString_OverTcpClientUntilEndString(out success, asEndString, bIgnoreCase, bIgnoreTrailingBreaks);
                    }
                    break;
                default:
                    answer = Receive_OverSocket(out success);
                    break;
            }
            // Same rule as in Send: only direct calls disconnect, and calls from the combined
            // methods leave the connection open.
            if (!_internalCall && _disconnectAfterRequest)
            {
                this.Disconnect();
            }
            return answer;
        }
        /// <summary>
        /// Empfängt eine Nachricht, die vom Zielserver zurückkam.
        /// </summary>
        /// <returns>Retormessage</returns>
        private string Receive_OverSocket(out bool success)
        {
            success = false;
            string sAnswer = string.Empty;
            bool read = true;
            int sizeAll = 0;
            int size = 0;

            // The first buffer has BufferSize bytes, at least 32 because of the property setter;
            // later buffers are sized to the queued data.
            byte[] buffer = new byte[_bufferSize];

            // Receive the TcpServer.response. 
            try
            {
                using (MemoryStream memStream = new MemoryStream())
                {
                    // Buffer to store the response bytes.
                    while (read)
                    {
                        // Blocks until data arrives; a return value of 0 means the peer closed the
                        // connection.
                        size = _client_Socket.Receive(buffer, 0, (int)buffer.Length, SocketFlags.None);
                        sizeAll = sizeAll + size;

                        // Write the data on to the stream, as long as there is something to write.
                        memStream.Write(buffer, 0, size);
                        // The 10 ms pause gives the rest of a reply time to arrive before
                        // Available is checked. A reply that stalls for longer is returned in
                        // pieces across several calls.
                        System.Threading.Thread.Sleep(10);

                        if (_client_Socket.Available == 0)
                        {
                            read = false;
                        }
                        else
                        {
                            // Example: a 3000-byte reply with BufferSize 2048 reads 2048 bytes,
                            // finds 952 available, reads them into a 952-byte buffer, then stops
                            // with sizeAll 3000.
                            buffer = new byte[_client_Socket.Available];
                        } 
                    }

                    // GetBuffer returns the whole internal array, including unused capacity after
                    // the written bytes, so NUL characters are removed after decoding. Any NUL
                    // sent by the server is removed as well.
                    sAnswer = Core.GetEncoding(_encoding).GetString(memStream.GetBuffer()).Replace("\0", null);
                    memStream.Close();
                    memStream.Dispose();

                    // Read the entire response information from the TcpServer.
                    if (sizeAll == 0)
                    {
                        sAnswer = string.Empty;
                        // Zero bytes means the peer closed; throwing this error code routes it to
                        // the catch below, which disconnects.
                        throw new SocketException(10053);
                    }
                }
                // Only reached when sizeAll is greater than zero, so success is true here.
                success = sizeAll == 0 ? false : true;

                return sAnswer;
            }
            catch (SocketException sEx)
            {
                this._lastException = sEx;
                ShowMessage(3, "Fehler beim Empfangen über TCP/IP", "ErrorCode: " + sEx.ErrorCode.ToString()
                    + Environment.NewLine + sEx.Message);
                if (sEx.ErrorCode == 10053)
                {
                    this.Disconnect();
                }
            }
            catch (Exception ex)
            {
                this._lastException = ex;
                ShowMessage(3, "Fehler beim Empfangen über TCP/IP", ex.Message);
            }
            return sAnswer;
        }
        /// <summary>
        /// Empfängt eine Nachricht, die vom Zielserver zurückkam.
        /// </summary>
        /// <returns>Retormessage</returns>
        private string ReceiveString_OverTcpClientUntilEndString(out bool success, string[] asEndStrings, bool bIgnoreCase, bool bIgnoreTrailingBreaks )
        {
            success = false;


            string sAnswer = string.Empty;

            if (!this._initialized)
            {
                if (!this.Initialize())
                {
                    return "";
                }
            }

            // Ordinal comparison, case-insensitive only when bIgnoreCase is set.
            StringComparison enumComparison = StringComparison.Ordinal;
            if (bIgnoreCase)
                enumComparison = StringComparison.OrdinalIgnoreCase;
            NetworkStream netStream = null;
            int size = 0;
            byte[] buffer = new byte[_bufferSize];
            // Buffer to store the response bytes.
            string sEndString;
            // Start time for the 300-second limit of the read loop.
            DateTime readStarted = DateTime.Now;

            try
            {
                netStream = this._client_Tcp.GetStream();
                // NoDelay affects only sending on this TcpClient; the reading below does not
                // depend on it.
                this._client_Tcp.NoDelay = true;
                using (MemoryStream memStream = new MemoryStream())
                {
                    bool bEndReached = false;
                    do
                    {
                        // Reads only bytes that are already queued, so this inner loop never
                        // blocks; the outer loop does the waiting.
                        while (_client_Tcp.Available != 0)
                        {
                            size = netStream.Read(buffer, 0, buffer.Length);

                            // Write the data on to the stream, as long as there is something to write.
                            memStream.Write(buffer, 0, size);
                        }
                        // Decodes everything received so far on every pass, so sAnswer always
                        // holds the full text.
                        sAnswer = Core.GetEncoding(_encoding).GetString(memStream.GetBuffer()).Replace("\0", null);
                        if (bIgnoreTrailingBreaks)
                        {
                            // Trailing CR and LF are stripped only for the end check. Example:
                            // "OK\r\n" matches the end string "OK", but the answer returned keeps
                            // "\r\n".
                            sEndString = sAnswer.TrimEnd(new char[] { '\r', '\n' });
                        }
                        else
                        {
                            sEndString = sAnswer;
                        }

                        // After 300 seconds the loop stops even without a match, and the method
                        // still reports success with what it has received.
                        if (DateTime.Now.Subtract(readStarted).TotalSeconds >= 300)
                        {
                            break;
                        }
                        // Pauses 10 ms per pass. A closed connection leaves Available at 0, so
                        // only a match or the time limit ends the loop.
                        System.Threading.Thread.Sleep(10);

                        bEndReached = false;
                        // Stops at the first end string the text ends with. Example: with { ">",
                        // "$ " }, the reply "login: user>" matches ">".
                        foreach (string sEnd in asEndStrings)
                        {
                            if (sEndString.EndsWith(sEnd, enumComparison))
                            {
                                bEndReached = true;
                                break;
                            }
                        }

                    }
                    while (!bEndReached);
                }
                // Set both for a matched end and for the time limit.
                success = true;
                return sAnswer;
            }
            catch (SocketException sEx)
            {
                this._lastException = sEx;
                ShowMessage(3, "Fehler beim Empfangen über TCP/IP", "ErrorCode: " + sEx.ErrorCode.ToString()
                    + Environment.NewLine + sEx.Message);
                if (sEx.ErrorCode == 10053)
                {
                    this.Disconnect();
                }
            }
            catch (Exception ex)
            {
                this._lastException = ex;
                ShowMessage(3, "Fehler beim Empfangen über TCP/IP", ex.Message);
            }
            // Every error returns an empty string with success false, even if part of a reply was
            // read.
            return "";
        }
        /// <summary>
        /// Empfängt eine Nachricht, die vom Zielserver zurückkam.
        /// </summary>
        /// <returns>Retormessage</returns>
        private string Receive_OverTcpClient(out bool success)
        {
            success = false;

            string sAnswer = string.Empty;

            if (!this._initialized)
            {
                if (!this.Initialize())
                {
                    return sAnswer;
                }
            }

            NetworkStream netStream = null;

            bool read = true;
            int size = 0;
            int sizeAll = 0;
            byte[] buffer = new byte[_bufferSize];
            // Buffer to store the response bytes.


            try
            {
                netStream = this._client_Tcp.GetStream();
                using (MemoryStream memStream = new MemoryStream())
                {
                    while (read)
                    {
                        // Unlike the inner loop above, Read blocks until at least one byte arrives
                        // or the peer closes, in which case it returns 0.
                        size = netStream.Read(buffer, 0, buffer.Length);
                        sizeAll = sizeAll + size;

                        // Write the data on to the stream, as long as there is something to write.
                        memStream.Write(buffer, 0, size);
                        // Same 10 ms pause and Available check as in Receive_OverSocket, so a
                        // reply that pauses longer is split across calls.
                        System.Threading.Thread.Sleep(10);

                        if (_client_Tcp.Available == 0)
                        {
                            read = false;
                        }
                        else
                        {
                            buffer = new byte[_client_Tcp.Available];
                        } 
                    }

                    // Decoding and NUL removal work as in Receive_OverSocket, because GetBuffer
                    // includes unused capacity.
                    sAnswer = Core.GetEncoding(_encoding).GetString(memStream.GetBuffer()).Replace("\0", null);
                    memStream.Close();
                    memStream.Dispose();

                    // Read the entire response information from the TcpServer
                    if (sizeAll == 0)
                    {
                        sAnswer = string.Empty;
                        // A closed connection is raised as error 10053 so that the catch below
                        // disconnects.
                        throw new SocketException(10053);
                    }
                }
                success = sizeAll == 0 ? false : true;

                return sAnswer;
            }
            catch (SocketException sEx)
            {
                this._lastException = sEx;
                ShowMessage(3, "Fehler beim Empfangen über TCP/IP", "ErrorCode: " + sEx.ErrorCode.ToString()
                    + Environment.NewLine + sEx.Message);
                if (sEx.ErrorCode == 10053)
                {
                    this.Disconnect();
                }
            }
            catch (Exception ex)
            {
                this._lastException = ex;
                ShowMessage(3, "Fehler beim Empfangen über TCP/IP", ex.Message);
            }
            return sAnswer;
        }

        /// <summary>
        /// Serialisiert das Objekt als xml
        /// </summary>
        public new string Serialize()
        {
            // Makes the base serializer public. Running and the exception properties carry
            // XmlIgnore in the base class, so connection state is not written.
            return base.Serialize();
        }

        /// <summary>
        /// Deserialisiert ein xml als Objekt <see cref="TcpClientDH"/>
        /// </summary>
        /// <returns></returns>
        public static TcpClientDH Deserialize(string xmlString)
        {
            // The as cast yields null if the XML deserializes to a different type.
            return Deserialize(typeof(TcpClientDH), xmlString) as TcpClientDH;
        }

        /// <summary>
        /// Liest die Einstellungen aus einer XML und gibt den Client zurück
        /// </summary>
        /// <param name="file">XML-datei</param>
        /// <returns></returns>
        public static TcpClientDH Settings_Read(string file)
        {
            // Any failure, such as a missing file or invalid XML, is swallowed and null is
            // returned.
            StreamReader _myReader = null;
            TcpClientDH _tcpServer = null;

            try
            {
                using (_myReader = new StreamReader(file))
                {
                    _tcpServer = Deserialize(_myReader.ReadToEnd());
                    _myReader.Close();
                    _myReader.Dispose();
                }
                _myReader = null;
            }
            catch
            {
            }
            finally
            {
                // The reader is non-null here only when an exception left the using block before
                // it was set to null.
                if (_myReader != null)
                {
                    try
                    {
                        _myReader.Close();
                    }
                    catch
                    {
                    }
                    try
                    {
                        _myReader.Dispose();
                    }
                    catch
                    {
                    }
                    _myReader = null;
                }
            }
            return _tcpServer;
        }
        /// <summary>
        /// Schreibt die Einstellungen in eine XML-Datei
        /// </summary>
        /// <param name="file">XML-Datei</param>
        /// <returns></returns>
        public bool Settings_Write(string file)
        {
            // Overwrites the file, since append is false; true is returned only when the write
            // finished without an exception.
            bool success = false;
            StreamWriter _myWriter = null;
            try
            {
                using (_myWriter = new StreamWriter(file, false))
                {
                    _myWriter.Write(this.Serialize());
                    _myWriter.Close();
                    _myWriter.Dispose();
                }
                _myWriter = null;
                success = true;

            }
            catch
            {

            }
            finally
            {
                // Runs cleanup only when the writer was not nulled, which means the write threw
                // inside the using block.
                if (_myWriter != null)
                {
                    try
                    {
                        _myWriter.Close();
                    }
                    catch
                    {
                    }
                    try
                    {
                        _myWriter.Dispose();
                    }
                    catch
                    {
                    }
                    _myWriter = null;
                }
            }
            return success;
        }
    }
}
