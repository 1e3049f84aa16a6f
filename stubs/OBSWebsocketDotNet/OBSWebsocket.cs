// A small stand-in for the NuGet package OBSWebsocketDotNet, which is not served here.
// It was written from its callers in src/ (Types/ObsHandlerV4.cs, Types/ObsHandlerV5.cs,
// ObsSceneSwitcher.cs) and from the public obs-websocket protocol documents: protocol v5
// (obs-websocket 5.x, OBS 28 and later) and the older protocol v4 (obs-websocket 4.x). It is not
// the published library. Only the members those callers use exist, and one OBSWebsocket class
// serves both protocols.
//
// v5: ConnectAsync returns at once and connects in the background. Connected is raised after the
//     server answers Identify. If OBS rejects the password, it closes the socket with code 4009.
//     Disconnected is then raised, and its ObsDisconnectionInfo has
//     ObsCloseCode == ObsCloseCodes.AuthenticationFailed.
// v4: Connect is synchronous. If OBS rejects the password, it throws AuthFailureException; other
//     failures to connect are raised as Disconnected.
// Requests block until the answer arrives, for at most RequestTimeout. If OBS answers with an
// error, they throw ErrorResponseException.
// Connected and Disconnected are raised in order on a thread-pool thread, never on the receive
// loop, so a handler may send requests.

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.WebSockets;
using System.Runtime.ExceptionServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using OBSWebsocketDotNet.Communication;
using OBSWebsocketDotNet.Types;

namespace OBSWebsocketDotNet.Communication
{
    /// <summary>WebSocket close codes. 1000 and 1006 are standard; 4000 and up are sent by obs-websocket v5.</summary>
    public enum ObsCloseCodes
    {
        NormalClosure = 1000,
        AbnormalClosure = 1006,
        UnknownReason = 4000,
        MessageDecodeError = 4002,
        MissingDataField = 4003,
        InvalidDataFieldType = 4004,
        InvalidDataFieldValue = 4005,
        UnknownOpCode = 4006,
        NotIdentified = 4007,
        AlreadyIdentified = 4008,
        AuthenticationFailed = 4009,
        UnsupportedRpcVersion = 4010,
        SessionInvalidated = 4011,
        UnsupportedFeature = 4012,
    }

    /// <summary>Describes why a connection ended, or why it never came up.</summary>
    public class ObsDisconnectionInfo : EventArgs
    {
        public ObsDisconnectionInfo(ObsCloseCodes obsCloseCode, string disconnectReason, Exception exception = null)
        {
            ObsCloseCode = obsCloseCode;
            DisconnectReason = disconnectReason;
            Exception = exception;
        }

        /// <summary>The close code that the server sent. A code outside the enum keeps its numeric value.</summary>
        public ObsCloseCodes ObsCloseCode { get; }

        /// <summary>The server's close reason, or a description made here if the server sent none.</summary>
        public string DisconnectReason { get; }

        /// <summary>The exception that ended the connection, if there was one (for example, connection refused).</summary>
        public Exception Exception { get; }

        public override string ToString() => $"{(int)ObsCloseCode} {ObsCloseCode}: {DisconnectReason}";
    }
}

namespace OBSWebsocketDotNet.Types
{
    public class SceneBasicInfo
    {
        public string Name { get; set; }
        public int Index { get; set; }
    }

    public class GetSceneListInfo
    {
        public string CurrentProgramSceneName { get; set; }
        public List<SceneBasicInfo> Scenes { get; set; } = new List<SceneBasicInfo>();
    }

    public class OBSScene
    {
        public string Name { get; set; }
    }
}

namespace OBSWebsocketDotNet
{
    /// <summary>OBS rejected the password. v4's Connect throws it.</summary>
    public class AuthFailureException : Exception
    {
        public AuthFailureException(string message = "Authentication failed.") : base(message) { }
    }

    /// <summary>OBS answered a request with an error.</summary>
    public class ErrorResponseException : Exception
    {
        public ErrorResponseException(string message, int errorCode = 0) : base(message)
        {
            ErrorCode = errorCode;
        }

        /// <summary>The v5 requestStatus.code. It is 0 for v4, which sends only a message.</summary>
        public int ErrorCode { get; }
    }

    public class OBSWebsocket
    {
        private sealed class Session
        {
            public Session(bool v4, string password)
            {
                V4 = v4;
                Password = password ?? "";
            }

            public readonly ClientWebSocket Socket = new ClientWebSocket();
            public readonly bool V4;
            public readonly string Password;
            public readonly ConcurrentDictionary<string, TaskCompletionSource<JObject>> Pending =
                new ConcurrentDictionary<string, TaskCompletionSource<JObject>>();
            public readonly SemaphoreSlim SendLock = new SemaphoreSlim(1, 1);
            public readonly TaskCompletionSource<bool> Finished =
                new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            public volatile bool ClosedByClient;
            /// <summary>True while a v4 Connect is still running: a v4 session that never came up raises no Disconnected.</summary>
            public volatile bool Silent;
        }

        private Session _session;
        private volatile bool _connected;
        private int _nextId;
        private readonly object _eventLock = new object();
        private Task _eventChain = Task.CompletedTask;

        public event EventHandler Connected;
        public event EventHandler<ObsDisconnectionInfo> Disconnected;

        /// <summary>True after the handshake (v5: Identified; v4: authenticated) until the socket closes.</summary>
        public bool IsConnected => _connected;

        public TimeSpan RequestTimeout { get; set; } = TimeSpan.FromSeconds(10);
        public TimeSpan ConnectTimeout { get; set; } = TimeSpan.FromSeconds(10);

        // ---- protocol v5 -------------------------------------------------------------------------

        /// <summary>
        /// Connects with protocol v5 in the background and returns at once. A malformed url throws
        /// ArgumentException here. Every other failure (refused connection, rejected password
        /// with close code 4009) is raised as Disconnected.
        /// </summary>
        public void ConnectAsync(string url, string password)
        {
            var uri = ParseUrl(url);
            Disconnect();
            var s = new Session(v4: false, password);
            s.Socket.Options.AddSubProtocol("obswebsocket.json");
            Volatile.Write(ref _session, s);
            Task.Run(async () =>
            {
                try
                {
                    await OpenSocket(s, uri).ConfigureAwait(false);
                }
                catch (Exception e)
                {
                    var reason = s.ClosedByClient ? "Disconnected by the client." : "Could not connect: " + Flatten(e).Message;
                    Finish(s, new ObsDisconnectionInfo(
                        s.ClosedByClient ? ObsCloseCodes.NormalClosure : ObsCloseCodes.AbnormalClosure, reason, Flatten(e)));
                    return;
                }
                await ReceiveLoop(s).ConfigureAwait(false);
            });
        }

        public string GetCurrentProgramScene()
        {
            var s = RequireConnected();
            if (s.V4) return GetCurrentScene().Name;
            return (string)Request(s, "GetCurrentProgramScene", null)["currentProgramSceneName"];
        }

        public void SetCurrentProgramScene(string sceneName)
        {
            var s = RequireConnected();
            if (s.V4) { SetCurrentScene(sceneName); return; }
            Request(s, "SetCurrentProgramScene", new JObject { ["sceneName"] = sceneName });
        }

        /// <summary>Lists the scenes with either protocol, in the order OBS reports them.</summary>
        public GetSceneListInfo GetSceneList()
        {
            var s = RequireConnected();
            var data = Request(s, "GetSceneList", null);
            var info = new GetSceneListInfo();
            if (s.V4)
            {
                info.CurrentProgramSceneName = (string)data["current-scene"];
                int i = 0;
                foreach (var scene in data["scenes"] as JArray ?? new JArray())
                    info.Scenes.Add(new SceneBasicInfo { Name = (string)scene["name"], Index = i++ });
            }
            else
            {
                info.CurrentProgramSceneName = (string)data["currentProgramSceneName"];
                foreach (var scene in data["scenes"] as JArray ?? new JArray())
                    info.Scenes.Add(new SceneBasicInfo { Name = (string)scene["sceneName"], Index = (int?)scene["sceneIndex"] ?? 0 });
            }
            return info;
        }

        // ---- protocol v4 -------------------------------------------------------------------------

        /// <summary>
        /// Connects with protocol v4 and returns once authenticated. A malformed url throws
        /// ArgumentException. A rejected password throws AuthFailureException. Other failures
        /// (refused connection, timeout, a server that speaks only v5) are raised as Disconnected,
        /// and IsConnected stays false.
        /// </summary>
        public void Connect(string url, string password)
        {
            var uri = ParseUrl(url);
            Disconnect();
            var s = new Session(v4: true, password) { Silent = true };
            Volatile.Write(ref _session, s);
            try
            {
                Task.Run(() => OpenSocket(s, uri)).GetAwaiter().GetResult();
            }
            catch (Exception e)
            {
                s.Silent = false;
                Finish(s, new ObsDisconnectionInfo(ObsCloseCodes.AbnormalClosure, "Could not connect: " + e.Message, e));
                return;
            }
            Task.Run(() => ReceiveLoop(s));
            try
            {
                var auth = Request(s, "GetAuthRequired", null);
                if ((bool?)auth["authRequired"] == true)
                {
                    try
                    {
                        Request(s, "Authenticate", new JObject
                        {
                            ["auth"] = MakeAuth(s.Password, (string)auth["salt"], (string)auth["challenge"])
                        });
                    }
                    catch (ErrorResponseException e)
                    {
                        throw new AuthFailureException(e.Message);
                    }
                }
            }
            catch (AuthFailureException)
            {
                CloseSession(s);
                throw;
            }
            catch (Exception e)
            {
                CloseSession(s);
                Failed("Could not connect: " + e.Message, e);
                return;
            }
            s.Silent = false;
            if (Volatile.Read(ref _session) != s)
            {
                Failed("The connection to OBS closed during the handshake.");
                return;
            }
            _connected = true;
            Raise(() => Connected?.Invoke(this, EventArgs.Empty));

            // The session ended silently, so its failure is raised here.
            void Failed(string reason, Exception e = null) =>
                Raise(() => Disconnected?.Invoke(this, new ObsDisconnectionInfo(ObsCloseCodes.AbnormalClosure, reason, e)));
        }

        public OBSScene GetCurrentScene()
        {
            var s = RequireConnected();
            if (!s.V4) return new OBSScene { Name = GetCurrentProgramScene() };
            return new OBSScene { Name = (string)Request(s, "GetCurrentScene", null)["name"] };
        }

        public void SetCurrentScene(string sceneName)
        {
            var s = RequireConnected();
            if (!s.V4) { SetCurrentProgramScene(sceneName); return; }
            Request(s, "SetCurrentScene", new JObject { ["scene-name"] = sceneName });
        }

        // ---- both --------------------------------------------------------------------------------

        /// <summary>Closes the connection, or stops a connect in progress. Disconnected follows.</summary>
        public void Disconnect()
        {
            var s = Volatile.Read(ref _session);
            if (s == null) return;
            _connected = false;
            CloseSession(s);
        }

        private void CloseSession(Session s)
        {
            s.ClosedByClient = true;
            try
            {
                if (s.Socket.State == WebSocketState.Open)
                    Task.Run(() => s.Socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None))
                        .Wait(TimeSpan.FromSeconds(2));
                else
                    s.Socket.Abort();
            }
            catch { /* the socket is going away anyway */ }
            if (!s.Finished.Task.Wait(TimeSpan.FromSeconds(3)))
            {
                try { s.Socket.Abort(); } catch { }
                s.Finished.Task.Wait(TimeSpan.FromSeconds(1));
            }
        }

        private static Uri ParseUrl(string url)
        {
            if (!Uri.TryCreate(url, UriKind.Absolute, out var uri) || (uri.Scheme != "ws" && uri.Scheme != "wss"))
                throw new ArgumentException($"Not a websocket address: '{url}'.", nameof(url));
            return uri;
        }

        private async Task OpenSocket(Session s, Uri uri)
        {
            using (var cts = new CancellationTokenSource(ConnectTimeout))
                await s.Socket.ConnectAsync(uri, cts.Token).ConfigureAwait(false);
        }

        private Session RequireConnected()
        {
            var s = Volatile.Read(ref _session);
            if (s == null || !_connected) throw new InvalidOperationException("Not connected to OBS.");
            return s;
        }

        /// <summary>AUTH = base64(sha256(base64(sha256(password + salt)) + challenge)), all UTF-8.</summary>
        private static string MakeAuth(string password, string salt, string challenge)
        {
            using (var sha = SHA256.Create())
            {
                var secret = Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(password + salt)));
                return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(secret + challenge)));
            }
        }

        /// <summary>Sends one request, waits for the answer with the same id, and returns its data.</summary>
        private JObject Request(Session s, string type, JObject data)
        {
            var id = Interlocked.Increment(ref _nextId).ToString();
            var tcs = new TaskCompletionSource<JObject>(TaskCreationOptions.RunContinuationsAsynchronously);
            s.Pending[id] = tcs;
            JObject message;
            if (s.V4)
            {
                message = new JObject { ["request-type"] = type, ["message-id"] = id };
                if (data != null)
                    foreach (var p in data.Properties()) message[p.Name] = p.Value;
            }
            else
            {
                var d = new JObject { ["requestType"] = type, ["requestId"] = id };
                if (data != null) d["requestData"] = data;
                message = new JObject { ["op"] = 6, ["d"] = d };
            }

            JObject answer;
            try
            {
                if (!Task.Run(() => Send(s, message)).Wait(RequestTimeout) || !tcs.Task.Wait(RequestTimeout))
                    throw new TimeoutException($"OBS did not answer {type} within {RequestTimeout.TotalSeconds} s.");
                answer = tcs.Task.Result;
            }
            catch (AggregateException e)
            {
                ExceptionDispatchInfo.Capture(Flatten(e)).Throw();
                throw;
            }
            finally
            {
                s.Pending.TryRemove(id, out _);
            }

            if (s.V4)
            {
                if ((string)answer["status"] != "ok")
                    throw new ErrorResponseException((string)answer["error"] ?? $"{type} failed.");
                return answer;
            }
            var status = answer["d"]?["requestStatus"];
            if ((bool?)status?["result"] != true)
            {
                int code = (int?)status?["code"] ?? 0;
                throw new ErrorResponseException((string)status?["comment"] ?? $"{type} failed with code {code}.", code);
            }
            return answer["d"]?["responseData"] as JObject ?? new JObject();
        }

        private static async Task Send(Session s, JObject message)
        {
            var bytes = Encoding.UTF8.GetBytes(message.ToString(Newtonsoft.Json.Formatting.None));
            await s.SendLock.WaitAsync().ConfigureAwait(false);
            try
            {
                await s.Socket.SendAsync(new ArraySegment<byte>(bytes), WebSocketMessageType.Text, true, CancellationToken.None)
                    .ConfigureAwait(false);
            }
            finally
            {
                s.SendLock.Release();
            }
        }

        private async Task ReceiveLoop(Session s)
        {
            var buffer = new byte[16384];
            var text = new MemoryStream();
            ObsDisconnectionInfo info;
            try
            {
                while (true)
                {
                    var r = await s.Socket.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None).ConfigureAwait(false);
                    if (r.MessageType == WebSocketMessageType.Close)
                    {
                        int code = (int?)(r.CloseStatus ?? s.Socket.CloseStatus) ?? (int)ObsCloseCodes.NormalClosure;
                        string reason = r.CloseStatusDescription ?? s.Socket.CloseStatusDescription;
                        info = new ObsDisconnectionInfo((ObsCloseCodes)code, string.IsNullOrEmpty(reason) ? Describe(code, s) : reason);
                        if (s.Socket.State == WebSocketState.CloseReceived)
                        {
                            try
                            {
                                await s.Socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None)
                                    .ConfigureAwait(false);
                            }
                            catch { }
                        }
                        break;
                    }
                    text.Write(buffer, 0, r.Count);
                    if (!r.EndOfMessage) continue;
                    var json = Encoding.UTF8.GetString(text.ToArray());
                    text.SetLength(0);
                    await Handle(s, json).ConfigureAwait(false);
                }
            }
            catch (Exception e)
            {
                info = s.ClosedByClient
                    ? new ObsDisconnectionInfo(ObsCloseCodes.NormalClosure, "Disconnected by the client.")
                    : new ObsDisconnectionInfo(ObsCloseCodes.AbnormalClosure, "Connection lost: " + e.Message, e);
            }
            Finish(s, info);
        }

        private static string Describe(int code, Session s) =>
            code == (int)ObsCloseCodes.AuthenticationFailed ? "Authentication failed."
            : code == (int)ObsCloseCodes.NormalClosure && s.ClosedByClient ? "Disconnected by the client."
            : $"Closed by the server with code {code}.";

        private async Task Handle(Session s, string json)
        {
            JObject message;
            try { message = JObject.Parse(json); }
            catch { return; }

            if (s.V4)
            {
                // Answers carry "message-id"; events carry "update-type" and are ignored.
                var id = (string)message["message-id"];
                if (id != null && s.Pending.TryGetValue(id, out var tcs)) tcs.TrySetResult(message);
                return;
            }

            var d = message["d"] as JObject;
            switch ((int?)message["op"])
            {
                case 0: // Hello: answer with Identify, with auth if the server asks for it
                    var identify = new JObject { ["rpcVersion"] = 1, ["eventSubscriptions"] = 0 };
                    if (d?["authentication"] is JObject a)
                        identify["authentication"] = MakeAuth(s.Password, (string)a["salt"], (string)a["challenge"]);
                    await Send(s, new JObject { ["op"] = 1, ["d"] = identify }).ConfigureAwait(false);
                    break;
                case 2: // Identified
                    if (Volatile.Read(ref _session) == s && !s.ClosedByClient)
                    {
                        _connected = true;
                        Raise(() => Connected?.Invoke(this, EventArgs.Empty));
                    }
                    break;
                case 7: // RequestResponse
                    var requestId = (string)d?["requestId"];
                    if (requestId != null && s.Pending.TryGetValue(requestId, out var pending)) pending.TrySetResult(message);
                    break;
                // op 5 (Event) and the rest are ignored: Identify subscribes to no events.
            }
        }

        private void Finish(Session s, ObsDisconnectionInfo info)
        {
            if (Interlocked.CompareExchange(ref _session, null, s) == s) _connected = false;
            foreach (var pending in s.Pending.Values)
                pending.TrySetException(new InvalidOperationException("The connection to OBS closed: " + info.DisconnectReason));
            try { s.Socket.Dispose(); } catch { }
            s.Finished.TrySetResult(true);
            if (!s.Silent) Raise(() => Disconnected?.Invoke(this, info));
        }

        /// <summary>Runs event handlers one after another on the thread pool, in the order raised.</summary>
        private void Raise(Action action)
        {
            lock (_eventLock)
            {
                _eventChain = _eventChain.ContinueWith(_ =>
                {
                    try { action(); }
                    catch (Exception e) { Console.Error.WriteLine("OBSWebsocket: an event handler threw: " + e); }
                }, TaskScheduler.Default);
            }
        }

        private static Exception Flatten(Exception e)
        {
            while (e is AggregateException a && a.InnerExceptions.Count == 1) e = a.InnerException;
            return e;
        }
    }
}
