namespace App.Shared {
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Net;
    using System.Net.Sockets;

    /// <summary>
    /// The protocol: a client sends one request line (at most MaxMessageLength bytes before its
    /// line end) naming what it wants: STATUS (the printer status), CASSETTES (both cassettes) or
    /// ODOMETER. The answer is that object as it writes itself, one Name=Value line per field,
    /// ended by an empty line. An unknown request is answered "ERROR unknown request"; a too long
    /// one "ERROR request too long", and the session is closed. A session stays open for more
    /// requests until the client closes it or it has been idle for DefaultTimeToLive seconds.
    /// </summary>
    public sealed partial class ConnectionManager
    {
        /// <summary>
        /// Listens on the configured port of this machine and starts the sweep of idle sessions.
        /// </summary>
        public void Start() {
            lock(syncRoot) {
                if (listener != null)
                    return;
                listener = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                listener.Bind(new IPEndPoint(IPAddress.Any, Setup.ListenerPort));
                listener.Listen(NetworkConstants.BacklogSize);
                listener.BeginAccept(OnAccept, listener);
                timer.Elapsed += OnTimer;
                timer.Start();
            }
        } // Sub

        /// <summary>
        /// Stops listening and closes every session.
        /// </summary>
        public void Stop() {
            lock(syncRoot) {
                if (listener == null)
                    return;
                timer.Stop();
                timer.Elapsed -= OnTimer;
                listener.Close();
                listener = null;
            }
            foreach (ClientSession session in TakeSessions(DateTime.MaxValue))
                session.socket.Close();
        } // Sub

        private void Dispose(bool disposing) {
            if (disposed)
                return;
            if (disposing) {
                Stop();
                timer.Dispose();
            }
            disposed = true;
        } // Sub

        private void OnAccept(IAsyncResult result) {
            Socket acceptor = (Socket)result.AsyncState;
            ClientSession session = new ClientSession();
            try {
                session.socket = acceptor.EndAccept(result);
            }
            catch(ObjectDisposedException) {
                return; // stopped
            }
            catch(SocketException ex) {
                traceSource.TraceEvent(TraceEventType.Error, 0, "Accept failed: {0}", ex.Message);
            }
            try {
                acceptor.BeginAccept(OnAccept, acceptor);
            }
            catch(ObjectDisposedException) {
            }
            if (session.socket == null)
                return;
            session.buffer = new byte[NetworkConstants.BufferSize];
            session.lastused = DateTime.Now;
            lock(sessions)
                sessions.Add(session);
            Receive(session);
        } // Sub

        private void Receive(ClientSession session) {
            try {
                session.socket.BeginReceive(session.buffer, session.received, session.buffer.Length - session.received, SocketFlags.None, OnReceive, session);
            }
            catch(Exception ex) when (ex is SocketException || ex is ObjectDisposedException) {
                Close(session);
            }
        } // Sub

        private void OnReceive(IAsyncResult result) {
            ClientSession session = (ClientSession)result.AsyncState;
            int count;
            try {
                count = session.socket.EndReceive(result);
            }
            catch(Exception ex) when (ex is SocketException || ex is ObjectDisposedException) {
                count = 0;
            }
            if (count == 0) {
                Close(session);
                return;
            }
            session.lastused = DateTime.Now;
            session.received += count;
            try {
                int end;
                while ((end = Array.IndexOf(session.buffer, (byte)'\n', 0, session.received)) >= 0) {
                    string request = Setup.defaultencoding.GetString(session.buffer, 0, end).TrimEnd('\r');
                    if (Setup.defaultencoding.GetByteCount(request) > NetworkConstants.MaxMessageLength)
                        break;
                    Send(session, Answer(request));
                    session.received -= end + 1;
                    Buffer.BlockCopy(session.buffer, end + 1, session.buffer, 0, session.received);
                }
                // An unfinished line longer than a request, line end included, is refused.
                if (end >= 0 || session.received > NetworkConstants.MaxMessageLength + 2) {
                    Send(session, "ERROR request too long\n\n");
                    Close(session);
                    return;
                }
            }
            catch(Exception ex) when (ex is SocketException || ex is ObjectDisposedException) {
                Close(session);
                return;
            }
            Receive(session);
        } // Sub

        /// <summary>
        /// The requested object as text, ended by an empty line.
        /// </summary>
        private static string Answer(string request) {
            StringWriter writer = new StringWriter(System.Globalization.CultureInfo.InvariantCulture);
            writer.NewLine = "\n";
            switch (request.Trim().ToUpperInvariant()) {
                case "STATUS":
                    StateCoordinator.Instance.WriteStatus(writer);
                    break;
                case "CASSETTES":
                    StateCoordinator.Instance.WriteCassettes(writer);
                    break;
                case "ODOMETER":
                    StateCoordinator.Instance.WriteOdometer(writer);
                    break;
                default:
                    writer.WriteLine("ERROR unknown request");
                    break;
            }
            writer.WriteLine();
            return writer.ToString();
        } // Function

        private static void Send(ClientSession session, string text) {
            session.socket.Send(Setup.defaultencoding.GetBytes(text));
        } // Sub

        private void Close(ClientSession session) {
            lock(sessions)
                sessions.Remove(session);
            session.socket.Close();
        } // Sub

        /// <summary>
        /// Closes the sessions idle for longer than DefaultTimeToLive.
        /// </summary>
        private void OnTimer(object sender, System.Timers.ElapsedEventArgs e) {
            foreach (ClientSession session in TakeSessions(DateTime.Now.AddSeconds(-DefaultTimeToLive)))
                session.socket.Close();
        } // Sub

        /// <summary>
        /// Removes and returns the sessions last used before the given time.
        /// </summary>
        private List<ClientSession> TakeSessions(DateTime usedBefore) {
            lock(sessions) {
                List<ClientSession> taken = sessions.FindAll(s => s.lastused < usedBefore);
                sessions.RemoveAll(s => s.lastused < usedBefore);
                return taken;
            }
        } // Function
    } // Class
} // Namespace
