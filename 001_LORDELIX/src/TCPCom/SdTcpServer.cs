/*
 * Runs a TCP server that answers text requests. Initialize binds either a raw Socket or a
 * TcpListener on the configured address and port, and Start launches a background worker that
 * accepts connections in a loop. Each accepted connection gets its own worker, which gathers
 * incoming bytes until the socket goes quiet, decodes them, passes the text to OnRequest and sends
 * back any non-null reply. The newest connection is kept in the base class's _client_Socket or
 * _client_Tcp field for SendMessage, while every connection registers a close action so Stop can
 * end them all. Status, errors and connect or disconnect notices are raised as events, mostly from
 * worker threads, and settings are saved and loaded as serialized text.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Data;
using System.IO;
using System.Security;

namespace LORDELIX.TCPCom
{
    /// <summary>
    /// Which listening path is used depends on Com_Type; ComType.Socket and ComType.TcpClient are
    /// the only values with a case in Initialize and in the accept worker.
    /// </summary>
    [Serializable()]
    public class SdTcpServer : TcpBaseClass
    {

        #region "Ereignis-Deklarationen"

        /// <summary>
        /// The type argument is a MessageType value cast to int. It is raised through ShowMessage,
        /// often on a worker thread, so a UI subscriber has to marshal the call to its own thread.
        /// </summary>
        public delegate void Delegate_OnShowTooltip(int type, string caption, string message);
        public event Delegate_OnShowTooltip OnShowToolTip; 


        /// <summary>
        /// The handler gets the decoded request text and returns the reply, and a null return sends
        /// nothing. With several subscribers, Invoke returns only the last handler's result, so
        /// only that reply is sent.
        /// </summary>
        public delegate string Delegate_OnRequest(string message);
        public event Delegate_OnRequest OnRequest;


        /// <summary>
        /// Raised on the client's worker thread with the remote end point as text.
        /// </summary>
        public delegate void Delegate_OnClientConnected(string client);
        public event Delegate_OnClientConnected OnClientConnected;


        /// <summary>
        /// The argument may be null: the Tcp disconnect helpers always pass null, and the Socket
        /// helpers pass null when the remote end point can no longer be read.
        /// </summary>
        public delegate void Delegate_OnClientDisconnected(string client);
        public event Delegate_OnClientDisconnected OnClientDisconneted;

        #endregion // //"Ereignis-Deklarationen"



        #region "Member Variables"

        /// <summary>
        /// Used only for the raw Socket created in Initialize; TcpListener takes its family from
        /// the address it is given.
        /// </summary>
        private AddressFamily _socket_AddressFamily = AddressFamily.InterNetwork;
        /// <summary>
        /// Backlog of pending connections passed to Listen or TcpListener.Start. It is read only in
        /// Initialize, so a change takes effect on the next Initialize or restart.
        /// </summary>
        private int _max_QueueSize = 5;

        /// <summary>
        /// Listening socket in ComType.Socket mode; it is null after Stop or when TcpClient mode is
        /// used.
        /// </summary>
        private Socket _server_Socket;
        /// <summary>
        /// Listener in ComType.TcpClient mode; it is null after Stop or when Socket mode is used.
        /// </summary>
        private TcpListener _server_Listener;

        private IpAddress _ipAddress;

        /// <summary>
        /// Runs the accept loop. Its CancellationPending flag is also what every client worker
        /// polls to learn that Stop was called.
        /// </summary>
        private BackgroundWorker _bwGetRequest;

        /// <summary>
        /// Closes every accepted client, not only the newest one. Stop raises it.
        /// </summary>
        private event Action _closeClients;

        #endregion //"Member Variables"


        #region "Constructors"

        public SdTcpServer() : base()
        {
        }

        public SdTcpServer(int port) : base(port)
        {
        }

        public SdTcpServer(int port, ComType comType) : base(port, comType)
        {
        }

        #endregion //"Constructors"


        #region "Properties"


        /// <summary>
        /// Values below 5 are raised to 5: setting 2 stores 5, while setting 10 stores 10.
        /// </summary>
        public int Max_QueueSize
        {
            get { return this._max_QueueSize; }
            set {
                if(value < 5) 
                {
                    this._max_QueueSize = 5;
                } else
                {
                    this._max_QueueSize = value;
                }                
            }
        }

        public AddressFamily Com_Socket_AddressFamily
        {
            get { return this._socket_AddressFamily; }
            set { this._socket_AddressFamily = value; }
        }

        /// <summary>
        /// Converted by Core.GetIPAddress when Initialize binds or creates the listener.
        /// </summary>
        public IpAddress Com_IPAddress
        {
            get { return this._ipAddress; }
            set { this._ipAddress = value; }
        }

        #endregion // //"Properties"


        #region "Methods"

        #region "Inital/Start/Stop"

        /// <summary>
        /// Tears down any current server through Stop, then creates and starts the listener for
        /// Com_Type and returns whether that worked. On failure the exception is kept in
        /// _lastException and reported through OnShowToolTip instead of being thrown, and a
        /// Com_Type with no case here also returns false.
        /// </summary>
        public bool Initialize()
        {

            this._initialized = false;
            // Stop releases a previous listener first, so binding the same port again does not
            // fail on the old one; it also drops all clients.
            this.Stop();

            switch(Com_Type)
            {
                case ComType.Socket: {
                        try
                        {
                            this._server_Socket = new Socket(_socket_AddressFamily, Com_Socket_Type, Com_Socket_ProtocolType);
                            // Bind comes before Listen; an address or port already in use throws
                            // here and lands in the catch.
                            this._server_Socket.Bind(new IPEndPoint(Core.GetIPAddress(this._ipAddress), _port));
                            this._server_Socket.Listen(this._max_QueueSize);
                            this._initialized = true;
                        }
                        catch (SocketException ex0)
                        {
                            this._lastException = ex0;
                            this.ShowMessage((int)MessageType.Error, "Fehler bei der Initialisierung des TCP/IP-Servers", "ErrorCode: " + ex0.ErrorCode.ToString() + Environment.NewLine + ex0.Message);                        
                        }
                        catch (Exception ex1)
                        {
                            this._lastException = ex1;
                            this.ShowMessage((int)MessageType.Error, "Fehler bei der Initialisierung des TCP/IP-Servers", ex1.Message);                        
                        }
                        break;
                    }
                case ComType.TcpClient: {
                        try
                        {
                            this._server_Listener = new TcpListener(Core.GetIPAddress(this._ipAddress), this._port);
                            // Start with a backlog binds and begins listening in one call.
                            this._server_Listener.Start(this._max_QueueSize);
                            this._initialized = true;
                        }
                        catch (SocketException ex0)
                        {
                            this._lastException = ex0;
                            this.ShowMessage((int)MessageType.Error, "Fehler bei der Initialisierung des TCP/IP-Servers", "ErrorCode: " + ex0.ErrorCode.ToString() + Environment.NewLine + ex0.Message);                        
                        }
                        catch (Exception ex1)
                        {
                            this._lastException = ex1;
                            this.ShowMessage((int)MessageType.Error, "Fehler bei der Initialisierung des TCP/IP-Servers", ex1.Message);
                        }

                        break;
                    }
            }
            
            return this._initialized;

        }

        /// <summary>
        /// Returns false only when initialization fails. A server that is already running is fully
        /// stopped and rebuilt, while one that was initialized but not yet started reuses its
        /// existing listener.
        /// </summary>
        public bool Start()
        {
                      

            if(!this._initialized)
            {
                if(!this.Initialize())
                {
                    return false;
		        }
            }
            else if(this._running)
            {
                this.Stop();
                if(!this.Initialize())
                {
                    return false;
                }
            }


            // A fresh worker is made on every start because Stop disposes and clears the previous
            // one.
            this._bwGetRequest = new BackgroundWorker();
            this._bwGetRequest.WorkerSupportsCancellation = true;
            this._bwGetRequest.DoWork += _bwGetRequest_DoWork;
            this._bwGetRequest.RunWorkerAsync();

           
            // Set after the worker starts; the accept loop itself never reads _running.
            this._running = true;

            return true;

        }

        /// <summary>
        /// Disconnects the newest client through the single-client helpers, closes every other
        /// registered client, cancels the accept worker and then closes the listener. It ends with
        /// _running and _initialized false, so the next Start runs Initialize again. Each teardown
        /// step swallows its own exceptions, so one failure does not skip the rest.
        /// </summary>
        public void Stop()
        {

            this.Client_Socket_Disconnect();
            this.Client_Tcp_Disconnect();
            if (this._closeClients != null) this._closeClients();
            // Cleared so the close actions of this run are neither kept nor run again after a
            // restart.
            this._closeClients = null;

            //-->Worker dispose
            if (this._bwGetRequest != null)
            {
                // Cancellation is requested before the listening socket is closed below. The
                // blocked Accept then fails, its catch continues the loop, and the loop sees
                // CancellationPending and returns instead of retrying against a closed socket.
                try { this._bwGetRequest.CancelAsync(); } catch {}
                try { this._bwGetRequest.Dispose(); } catch {}
                this._bwGetRequest = null;
            }
		        
           
            
            if (this._server_Socket != null)
            {
                // Disconnect on a listening socket may throw; its own catch lets Close still run.
                try { this._server_Socket.Disconnect(true); } catch {}
                try { this._server_Socket.Close(); } catch {}
                this._server_Socket = null;
            }

            if (this._server_Listener != null)
            {
                // The base class's stream is closed only in TcpClient mode, before the listener
                // stops.
                if (this._stream != null)
                {
                    try { this._stream.Close(); } catch {}
                    try { this._stream.Dispose(); } catch {}
                    this._stream = null;
                }
                try { this._server_Listener.Stop(); } catch {}
                this._server_Listener = null;
            }
            
            this._running = false;
            this._initialized = false;

        }

        /// <summary>
        /// Runs on a thread-pool thread and stays in the accept loop until Stop cancels the worker.
        /// </summary>
        private void _bwGetRequest_DoWork(object sender, DoWorkEventArgs e)
        {
            switch (Com_Type)
            {
                case ComType.Socket:
                    {
                        this.HandleRequest_OverSocket((BackgroundWorker)sender);
                        break;
                    }
                case ComType.TcpClient:
                    {
                        this.HandleRequest_OverTcpClient((BackgroundWorker)sender);
                        break;
                    }
            }
        }

        #endregion // //"Initial/Start/Stop"


        #region "Socket Request-Handling / Methods"

        /// <summary>
        /// Accepts connections until the accept worker is cancelled and hands each one to its own
        /// worker. The accept worker is passed along so the client worker can watch the same cancel
        /// flag.
        /// </summary>
        private void HandleRequest_OverSocket(BackgroundWorker bwWorker)
        {

            Socket _client_Socket_New = null;

            while(true)
            {

                if(bwWorker.CancellationPending){return;}

                try
                {
                    // Any Accept failure, including the one Stop causes by closing the socket,
                    // just restarts the loop, where the cancel check decides whether to leave.
                    _client_Socket_New = this._server_Socket.Accept();
                }
                catch { continue; }

                // A connection accepted just as Stop ran gets no worker here.
                if (bwWorker.CancellationPending) { return; }

                BackgroundWorker bwClientWorker = new BackgroundWorker();
                bwClientWorker.WorkerSupportsCancellation = true;
                bwClientWorker.DoWork += new DoWorkEventHandler(this.BwClientWorker_Socket_DoWork);
                // Both values travel in one object array because RunWorkerAsync takes a single
                // argument.
                bwClientWorker.RunWorkerAsync(new object[] {bwWorker, _client_Socket_New});

            }
            
        }

        /// <summary>
        /// Serves one accepted socket. Each pass of the inner loop reads one request, answers it
        /// and may disconnect, until the peer closes, an error occurs or Stop is called.
        /// </summary>
        private void BwClientWorker_Socket_DoWork(object sender, DoWorkEventArgs e)
        {

            object[] objValues = (object[])e.Argument;
            BackgroundWorker bwWorker = objValues[0] as BackgroundWorker;
            Socket _client_Socket_New = objValues[1] as Socket;
            // Stop closes this client as well, so a worker blocked in Receive ends with it.
            this._closeClients += delegate { try { _client_Socket_New.Close(); } catch { } };

            // The connect notice is raised only for a set, connected socket; the receive loop
            // below runs either way and ends at its first Connected check.
            if((_client_Socket_New != null) && (_client_Socket_New.Connected))
            {

                // Only the newest connection is kept here, so SendMessage and the parameterless
                // Client_Socket_Disconnect act on it and not on earlier clients.
                this._client_Socket = _client_Socket_New;

                if (OnClientConnected != null)
                {
                    OnClientConnected(_client_Socket_New.RemoteEndPoint.ToString());
                }

                this.ShowMessage((int)MessageType.Info, "Client verbunden", "Client " + _client_Socket_New.RemoteEndPoint + " verbunden.");

            }

            // Starts at _bufferSize bytes, but a read replaces it with a buffer sized to
            // Available, and it keeps that size for later requests.
            byte[] data = new Byte[this._bufferSize];
            byte[] bResponse;

            int currentlyRead = 0;
            int totalRead = 0;

            string strMsgError = null;

            bool fSocketRead = true;
                       
            while(true)
            {

                // Per-pass state is reset because the outer loop runs again after a disconnect or
                // a caught error; its next Connected check then ends the worker.
                currentlyRead = 0;
                totalRead = 0;
                strMsgError = null;
                fSocketRead = true;

                if (bwWorker.CancellationPending)
                {
                    return;
                }

                try
                {

                    // A check that throws is treated the same as a disconnected socket.
                    try
                    {
                        if (!_client_Socket_New.Connected)
                        {
                            break;
                        }
                    }
                    catch
                    {
                        break;
                    }

                    while (_client_Socket_New.Connected)
                    {

                        totalRead = 0;

                        // Breaking here leads to the disconnect below, after which the outer
                        // loop's cancel check returns.
                        if (bwWorker.CancellationPending)
                        {
                            break;
                        }

                        MemoryStream msReceive = new MemoryStream();

                        try
                        {
                                              
                            // A request is everything that arrives until the socket goes quiet:
                            // after each Receive the loop sleeps 10 ms and stops once Available is
                            // 0. Example with _bufferSize 1024 and 3000 bytes already arrived: the
                            // first Receive gets 1024, Available is 1976 so data becomes 1976
                            // bytes, the second Receive gets 1976, Available is 0, and totalRead
                            // is 3000.
                            while (fSocketRead)
                            {

                                // Receive blocks until data arrives or the connection closes; it
                                // returns 0 when the peer has shut down, which leaves totalRead at
                                // 0.
                                currentlyRead = _client_Socket_New.Receive(data, 0, data.Length, SocketFlags.None);
                                totalRead += currentlyRead;

                                msReceive.Write(data, 0, currentlyRead);

                                System.Threading.Thread.Sleep(10);

                                if (_client_Socket_New.Available == 0)
                                {
                                    fSocketRead = false;
                                }
                                else
                                {
                                    data = new Byte[_client_Socket_New.Available];
                                }

                            }
                            
                            // Zero bytes means the peer closed, so the inner loop ends and the
                            // connection is torn down below; fSocketRead is reset for the next
                            // pass.
                            if (totalRead == 0)
                            {
                                msReceive.Close();
                                msReceive.Dispose();
                                fSocketRead = true;
                                break;
                            }
                            else
                            {

                                if (OnRequest != null)
                                {

                                    // GetBuffer can be longer than what was written, so only
                                    // Length bytes are decoded, using the configured _encoding.
                                    strMsgError = Core.GetEncoding(this._encoding).GetString(msReceive.GetBuffer(), 0, (int)msReceive.Length);
                                    // Empty decoded text skips the handler and sends no reply.
                                    if (!string.IsNullOrEmpty(strMsgError))
                                    {
                                        strMsgError = OnRequest.Invoke(strMsgError);
                                        if (strMsgError != null)
                                        {
                                            bResponse = Core.GetEncoding(this._encoding).GetBytes(strMsgError);
                                            // The reply goes back on the same socket in the same
                                            // encoding, with no delimiter or length prefix added.
                                            _client_Socket_New.Send(bResponse, System.Net.Sockets.SocketFlags.None);
                                        }
                                    }

                                }

                                msReceive.Close();
                                msReceive.Dispose();
                                fSocketRead = true;
                           
                            }

                            // After one answer the socket is closed here, so the while condition
                            // fails and the inner loop ends.
                            if (this._disconnectAfterRequest)
                            {
                                 this.Client_Socket_Disconnect(_client_Socket_New);
                            }

                        }
                        finally
                        {
                            if (msReceive != null) 
                            { 
                                msReceive.Dispose(); 
                            }
                        }

                    }

                    
                    // Reached when the peer closed, Connected turned false or the worker was
                    // cancelled.
                    this.Client_Socket_Disconnect(_client_Socket_New);

                }
                catch (SocketException ex0)
                {
                    // Every socket error code other than 10004 is stored and reported; 10004 only
                    // leads to the disconnect.
                    if (ex0.ErrorCode != 10004)
                    {
                        this._lastException = ex0;
                        this.ShowMessage((int)MessageType.Error, "Fehler beim Client-Handling", "ErrorCode: " + ex0.ErrorCode.ToString() + Environment.NewLine + ex0.Message);
                    }

                    this.Client_Socket_Disconnect(_client_Socket_New);
                }
                catch (Exception ex1)
                {
                    this._lastException = ex1;
                    this.ShowMessage((int)MessageType.Error, "Fehler beim Client-Handling", ex1.Message);

                    this.Client_Socket_Disconnect(_client_Socket_New);
                }

            }

        }

        /// <summary>
        /// Same accept loop as the Socket path, using AcceptTcpClient on the TcpListener.
        /// </summary>
        private void HandleRequest_OverTcpClient(BackgroundWorker bwWorker)
        {

            TcpClient _client_Tcp_new = null;

            while (true)
            {

                if (bwWorker.CancellationPending) { return; }

                try
                {
                    _client_Tcp_new = this._server_Listener.AcceptTcpClient();
                }
                catch { continue; }

                if (bwWorker.CancellationPending) { return; }


                BackgroundWorker bwClientWorker = new BackgroundWorker();
                bwClientWorker.WorkerSupportsCancellation = true;
                bwClientWorker.DoWork += new DoWorkEventHandler(this.BwClientWorker_Tcp_DoWork);
                bwClientWorker.RunWorkerAsync(new object[] { bwWorker, _client_Tcp_new });
            }

        }

        /// <summary>
        /// Serves one TcpClient like BwClientWorker_Socket_DoWork but reads through its
        /// NetworkStream. Unlike that path, a disconnect after a request breaks out of the inner
        /// loop, and the stream is closed before the client.
        /// </summary>
        private void BwClientWorker_Tcp_DoWork(object sender, DoWorkEventArgs e)
        {

            object[] objValues = (object[])e.Argument;
            BackgroundWorker bwWorker = objValues[0] as BackgroundWorker;
            TcpClient _client_Tcp_new = objValues[1] as TcpClient;
            // Registers a close action so Stop can end this client too, which makes a blocked Read
            // fail and the worker leave.
            this._closeClients += delegate { try { _client_Tcp_new.Close(); } catch { } };

            if ((_client_Tcp_new != null) && (_client_Tcp_new.Connected))
            {

                // Newest client only, used by SendMessage and the parameterless
                // Client_Tcp_Disconnect.
                this._client_Tcp = _client_Tcp_new;

                if (OnClientConnected != null)
                {
                    OnClientConnected(_client_Tcp_new.Client.RemoteEndPoint.ToString());
                }

                this.ShowMessage((int)MessageType.Info, "Client verbunden", "Client " + _client_Tcp_new.Client.RemoteEndPoint + " verbunden.");

            }

            NetworkStream _stream_New = null;

            byte[] data = new Byte[this._bufferSize];
            byte[] bResponse;

            int currentlyRead = 0;
            int totalRead = 0;

            string strMsgError = null;

            bool fSocketRead = true;

            while (true)
            {

                currentlyRead = 0;
                totalRead = 0;
                strMsgError = null;
                fSocketRead = true;

                if (bwWorker.CancellationPending)
                {
                    return;
                }

                try
                {

                    try
                    {
                        if (!_client_Tcp_new.Connected)
                        {
                            break;
                        }
                    }
                    catch
                    {
                        break;
                    }

                    while (_client_Tcp_new.Connected)
                    {

                        totalRead = 0;
                        // Reset at the top of each pass here, so the zero-read branch needs no
                        // reset of its own.
                        fSocketRead = true;

                        if (bwWorker.CancellationPending)
                        {
                            break;
                        }

                        _stream_New = _client_Tcp_new.GetStream();
                        MemoryStream msReceive = new MemoryStream();

                        try
                        {
                                                  
                            while (fSocketRead)
                            {

                                // Read returns 0 when the peer has closed and otherwise blocks
                                // until data arrives; the same 10 ms quiet-gap rule as the Socket
                                // path decides where a request ends.
                                currentlyRead = _stream_New.Read(data, 0, data.Length);
                                totalRead += currentlyRead;

                                msReceive.Write(data, 0, currentlyRead);
                                
                                System.Threading.Thread.Sleep(10);

                                if (_client_Tcp_new.Available == 0)
                                {
                                    fSocketRead = false;
                                }
                                else
                                {
                                    data = new Byte[_client_Tcp_new.Available];
                                }                           

                            }
                            
                            if(totalRead == 0) 
                            {

                                msReceive.Close();
                                msReceive.Dispose();                                
                                break;

                            }
                            else
                            {

                                if (OnRequest != null)
                                {

                                    // As in the Socket path, only Length bytes of the buffer are
                                    // decoded.
                                    strMsgError = Core.GetEncoding(this._encoding).GetString(msReceive.GetBuffer(), 0, (int)msReceive.Length);
                                    if(!string.IsNullOrEmpty(strMsgError))
                                    {
                                        strMsgError = OnRequest.Invoke(Core.GetEncoding(this._encoding).GetString(msReceive.GetBuffer(), 0, (int)msReceive.Length));
                                        if(strMsgError != null)
                                        { 
                                            //-->Response
                                            bResponse = Core.GetEncoding(this._encoding).GetBytes(strMsgError);
                                            // Written to the same stream; nothing marks the end of
                                            // the reply.
                                            _stream_New.Write(bResponse, 0, bResponse.Length);
                                        }
                                    }

                                }

                                // Leaving the inner loop here makes the code below close the
                                // stream and the client after a single answer.
                                if (this._disconnectAfterRequest)
                                {
                                    break;
                                }

                                msReceive.Close();
                                msReceive.Dispose();                            
                                                            

                            }

                        }
                        finally
                        {

                            if (msReceive != null) 
                            { 
                                msReceive.Dispose(); 
                            }
                        }
                    }


                    // The stream is closed before the client once the peer closed, the connection
                    // dropped or cancellation was seen.
                    _stream_New.Close();
                    _stream_New = null;
                    this.Client_Tcp_Disconnect(_client_Tcp_new);

                }
                catch (SocketException ex0)
                {
                    // The stream is closed here too, with its own catch, so a failing Close does
                    // not skip the disconnect.
                    if (_stream_New != null)
                    {
                        try { _stream_New.Close(); } catch { }
                        _stream_New = null;
                    }

                    if (ex0.ErrorCode != 10004)
                    {
                        this._lastException = ex0;
                        this.ShowMessage((int)MessageType.Error, "Fehler beim Client-Handling", "ErrorCode: " + ex0.ErrorCode.ToString() + Environment.NewLine + ex0.Message);
                    }

                    this.Client_Tcp_Disconnect(_client_Tcp_new);
                }
                catch (Exception ex1)
                {
                    // Errors are reported only while the client still counts as connected, so a
                    // Read that fails because Stop or the peer closed the connection stays quiet.
                    if ((_client_Tcp_new != null) && (_client_Tcp_new.Connected))
                    {
                        this._lastException = ex1;
                        this.ShowMessage((int)MessageType.Error, "Fehler beim Client-Handling", ex1.Message);
                    }

                    if (_stream_New != null)
                    {
                        try { _stream_New.Close(); } catch { }
                        _stream_New = null;
                    }

                    this.Client_Tcp_Disconnect(_client_Tcp_new);
                }
            
            }

        }

        /// <summary>
        /// Disconnects the newest raw client. It raises OnClientDisconneted with the end point, or
        /// with null when the end point can't be read, then shuts down and closes the socket and
        /// clears the field.
        /// </summary>
        private void Client_Socket_Disconnect()
        {

            if (this._client_Socket != null)
            {

                try
                {
                    if(OnClientDisconneted != null)
                    {
                        OnClientDisconneted(_client_Socket.RemoteEndPoint.ToString());
                    }

                    this.ShowMessage((int)MessageType.Info, "Client-Verbindung getrennt", "Verbindung zum Client " + _client_Socket.RemoteEndPoint + " wurde getrennt.");
                }
                catch
                {
                    if (OnClientDisconneted != null)
                    {
                        OnClientDisconneted(null);
                    }

                    this.ShowMessage((int)MessageType.Info, "Client-Verbindung getrennt", "Verbindung zu einem Client wurde getrennt.");
                }

                // Shutdown comes before Close to end both directions first; each step has its own
                // catch so Close runs even if Shutdown fails.
                try {
                    this._client_Socket.Shutdown(SocketShutdown.Both);
                } catch {}
                
                try {
                    this._client_Socket.Close();
                } catch {}

            }

            this._client_Socket = null;

        }

        /// <summary>
        /// Works like the parameterless overload but on the given socket, leaving _client_Socket
        /// untouched. A null client raises no notice, and the following calls then throw and are
        /// caught.
        /// </summary>
        private void Client_Socket_Disconnect(Socket client)
        {

            try
            {

                if (client != null)
                {

                    if (OnClientDisconneted != null)
                    {
                        OnClientDisconneted(client.RemoteEndPoint.ToString());
                    }

                    this.ShowMessage((int)MessageType.Info, "Client-Verbindung getrennt", "Verbindung zum Client " + client.RemoteEndPoint + " wurde getrennt.");

                }
            }
            catch
            {
                if (OnClientDisconneted != null)
                {
                    OnClientDisconneted(null);
                }

                this.ShowMessage((int)MessageType.Info, "Client-Verbindung getrennt", "Verbindung zu einem Client wurde getrennt.");
            }

            try {
               client.Shutdown(SocketShutdown.Both);
            } catch {}
            
            try {
               client.Close();
            } catch {}

            client = null;

        }

        #endregion // //"Socket Request-Handling / Methods"


        #region "Tcp Request-Handling / Methods"
        
        /// <summary>
        /// Ends the newest TcpClient. It raises OnClientDisconneted with null, because no end point
        /// is read here, reports the disconnect, closes the client and clears _client_Tcp.
        /// </summary>
        private void Client_Tcp_Disconnect()
        {

            if (this._client_Tcp != null)
            {

                if (OnClientDisconneted != null)
                {
                    OnClientDisconneted(null);
                }

                this.ShowMessage((int)MessageType.Info, "Client-Verbindung getrennt", "Verbindung zum Client wurde getrennt.");

                try { this._client_Tcp.Close(); } catch { }

            }

            this._client_Tcp = null;
        
        }

        /// <summary>
        /// Raises the disconnect notice even when client is null, then closes the client if there
        /// is one; _client_Tcp is left as it is.
        /// </summary>
        private void Client_Tcp_Disconnect(TcpClient client)
        {

            if(OnClientDisconneted != null)
            {
                OnClientDisconneted(null);
            }

            this.ShowMessage((int)MessageType.Info, "Client-Verbindung getrennt", "Verbindung zum Client wurde getrennt.");

            if(client != null)
            {
                try { client.Close(); } catch { }
            }
            
            client = null;
        }

        #endregion // //"Tcp Request-Handling / Methods"        


        /// <summary>
        /// Sends text to the newest client only, trying the Tcp client before the raw socket.
        /// Returns true once the write returns, and false when neither is set and connected or when
        /// sending throws. The text is encoded as UTF-8 whatever _encoding holds, and no delimiter
        /// is added.
        /// </summary>
        public bool SendMessage(string message)
        {

            if(this._client_Tcp == null && this._client_Socket == null)
            {

                return false;

            }

            try
            {

                if((this._client_Tcp != null) && (this._client_Tcp.Connected))
                {

                    NetworkStream _stream_New = this._client_Tcp.GetStream();

                    byte[] _msg = System.Text.Encoding.UTF8.GetBytes(message);
                    _stream_New.Write(_msg, 0, _msg.Length);

                    return true;
                }
                else if((this._client_Socket != null) && (this._client_Socket.Connected))
                {

                    byte[] _msg = System.Text.Encoding.UTF8.GetBytes(message);
                    this._client_Socket.Send(_msg);

                    return true;
                }
            }
            catch
            {
                return false;
            }

            return false;

        }

        #endregion //"Methods"


        #region "Helper"

        //-->Zentrale Nachrichten-Methode für Ausgabe über Ereignis...
        private void ShowMessage(int type, string caption, string message)
        {

            // Every status and error message passes through here; with no subscriber it is
            // dropped, and for errors _lastException is then the only trace.
            if (OnShowToolTip != null)
            {
                OnShowToolTip(type, caption, message);
            }

        }

        #endregion //"Helper"


        #region "Serialize/Deserialize"

        /// <summary>
        /// Hides the base Serialize and returns its result unchanged.
        /// </summary>
        public new string Serialize()
        {
            return base.Serialize();
        }

        /// <summary>
        /// Deserializes as SdTcpServer; the as cast yields null when the result is of another type.
        /// </summary>
        public new static SdTcpServer Deserialize(string xmlString)
        {
            return TcpBaseClass.Deserialize(typeof(SdTcpServer), xmlString) as SdTcpServer;
        }


        /// <summary>
        /// Reads the whole file and deserializes it. Any failure, such as a missing file or
        /// unreadable content, returns null instead of throwing.
        /// </summary>
        public new static SdTcpServer Settings_Read(string file)
        {

            StreamReader srSetting = null;
            SdTcpServer oClassSerialisation = null;

            try
            {

                using (srSetting = new StreamReader(file))
                {
                    oClassSerialisation = SdTcpServer.Deserialize(srSetting.ReadToEnd());
                    srSetting.Close();
                    srSetting.Dispose();
                }

                // Clearing the reference after the using block tells the finally that nothing is
                // left to close.
                srSetting = null;

                return oClassSerialisation;

            }
            catch
            {

            }
            finally
            {
                // Acts only when an exception left the reader set; the using block has already
                // disposed it, so this closes it a second time.
                if (srSetting != null)
                {
                    try { srSetting.Close(); } catch { }
                    try { srSetting.Dispose(); } catch { }
                    srSetting = null;
                }
            }


            return null;

        }

        /// <summary>
        /// Writes the Serialize result to the file, replacing any existing content because append
        /// is false. Returns true on success and false on any exception.
        /// </summary>
        public new bool Settings_Write(string file)
        {

            bool fResult = false;
            StreamWriter swSetting = null;

            try
            {

                using (swSetting = new StreamWriter(file, false))
                {
                    swSetting.Write(this.Serialize());
                    swSetting.Close();
                    swSetting.Dispose();
                }

                swSetting = null;

                fResult = true;

            }
            catch
            {

            }
            finally
            {

                if (swSetting != null)
                {
                    try { swSetting.Close(); } catch { }
                    try { swSetting.Dispose(); } catch { }
                    swSetting = null;
                }

            }

            return fResult;

        }

        #endregion //"Serialize/Deserialize"


    }

}
