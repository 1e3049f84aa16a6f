/*
 * Tests OBS scene switching against a running OBS reached over its websocket, along with checks
 * that need no OBS. ObsFact skips a test when OBS_PORT is unset, and Port and Password come from
 * the environment. ObsRequest opens its own websocket, answers OBS's challenge and sends one
 * request, so OBS's real program scene is read apart from the ObsSceneSwitcher under test. The
 * last two classes check a scene selector's text and that a control change made from a pool thread
 * is applied on the UI thread.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Net.WebSockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Bramevel.Types;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using OBSWebsocketDotNet;
using Xunit;

namespace Bramevel.Tests;

/// <summary>Runs when OBS_PORT and OBS_PASSWORD name a running OBS, as .ci/run starts it.</summary>
public sealed class ObsFactAttribute : FactAttribute
{
    public ObsFactAttribute()
    {
        if (Environment.GetEnvironmentVariable("OBS_PORT") == null) Skip = "OBS_PORT is not set: no OBS to talk to (.ci/run starts one).";
    }
}

public class ObsTests
{
    /// <summary>
    /// 0 when OBS_PORT is unset, and ObsFact then skips every test that uses it.
    /// </summary>
    private static readonly int Port = int.Parse(Environment.GetEnvironmentVariable("OBS_PORT") ?? "0");
    private static readonly string Password = Environment.GetEnvironmentVariable("OBS_PASSWORD");
    private const string TestScene = "Bramevel test";

    private static ObsWebsocketArgs Args(int version) => new() { Version = version, Port = Port, Password = Password };

    /// <summary>One request to OBS over its own connection, outside the program.</summary>
    private static JToken ObsRequest(string type, object data = null)
    {
        using var ws = new ClientWebSocket();
        ws.Options.AddSubProtocol("obswebsocket.json");
        ws.ConnectAsync(new Uri($"ws://127.0.0.1:{Port}"), default).Wait();
        var buffer = new byte[65536];
        // Reads one message from the start of the 64 KiB buffer and parses the bytes received as
        // UTF-8 JSON.
        JObject Receive() => JObject.Parse(Encoding.UTF8.GetString(buffer, 0, ws.ReceiveAsync(new ArraySegment<byte>(buffer), default).Result.Count));
        void Send(object o) => ws.SendAsync(new ArraySegment<byte>(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(o))), WebSocketMessageType.Text, true, default).Wait();
        // Base64 of the SHA-256 of the UTF-8 text.
        string Sha(string s) => Convert.ToBase64String(SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes(s)));

        // The Hello message carries salt and challenge; the answer is
        // base64(sha256(base64(sha256(password + salt)) + challenge)), sent in an op 1 Identify
        // message.
        var auth = Receive()["d"]["authentication"];
        Send(new { op = 1, d = new { rpcVersion = 1, authentication = Sha(Sha(Password + auth["salt"]) + auth["challenge"]) } });
        // Discards the Identified reply before sending the request.
        Receive();
        // op 6 is a request; the responseData of its reply is returned.
        Send(new { op = 6, d = new { requestType = type, requestId = "1", requestData = data } });
        return Receive()["d"]["responseData"];
    }

    private static string ProgramScene() => (string)ObsRequest("GetCurrentProgramScene")["currentProgramSceneName"];

    [ObsFact]
    public void SwitcherSwitchesObsToTheTargetSceneAndBack()
    {
        ObsRequest("CreateScene", new { sceneName = TestScene }); // fails harmlessly if it is there
        var before = ProgramScene();
        var switcher = new ObsSceneSwitcher(Args(5));

        switcher.TryObsConnect();
        // The scene list fills in after connecting, so it is polled for up to 5 s.
        Assert.True(SpinWait.SpinUntil(() => switcher.Scenes.Contains(TestScene), 5000), "The scene list lacks the test scene.");

        switcher.SwitchToScene(TestScene);
        Assert.Equal(TestScene, ProgramScene());
        // The scene shown before the switch is kept as ReturnScene.
        Assert.Equal(before, switcher.ReturnScene);

        switcher.ReturnToPreviousScene();
        Assert.Equal(before, ProgramScene());
        switcher.Disconnect();
    }

    [ObsFact]
    public void WrongPasswordThrowsAuthFailure()
    {
        Assert.Throws<AuthFailureException>(() => new ObsHandlerV5().Connect($"ws://127.0.0.1:{Port}/", Password + "x"));
    }

    [ObsFact]
    public void ConnectAfterVersionChangeReachesEarlierSubscribers()
    {
        var switcher = new ObsSceneSwitcher(Args(4));
        var connected = false;
        switcher.Connected.Subscribe(_ => connected = true);

        // Subscribed while the args said v4, then connected as v5.
        switcher.Args.Version = 5;
        switcher.TryObsConnect();

        Assert.True(SpinWait.SpinUntil(() => connected, 5000));
        switcher.Disconnect();
    }

    [ObsFact]
    public void FailedV4ConnectLeavesTheProgramDisconnected()
    {
        // This OBS speaks only v5, and nothing listens on a port just freed.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        // Port 0 lets the system pick a free port, which is no longer listened on once the probe
        // stops.
        var closed = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        // A v4 attempt against the v5-only OBS and one against the closed port must both end
        // disconnected.
        foreach (var port in new[] { Port, closed })
        {
            var switcher = new ObsSceneSwitcher(new ObsWebsocketArgs { Version = 4, Port = port, Password = Password });
            var disconnected = false;
            switcher.Disconnected.Subscribe(_ => disconnected = true);

            switcher.TryObsConnect();

            Assert.True(SpinWait.SpinUntil(() => disconnected, 5000), $"port {port}");
            Assert.False(switcher.IsConnected);
        }
    }
}

public class SceneSelectorTests
{
    [Fact]
    public void SelectorShowsTheSavedScene()
    {
        // Built on default args and never connected, the selector still shows the scene name it
        // was given.
        var selector = new SceneSelectorFactory(new ObsSceneSwitcher(new ObsWebsocketArgs())).Create("Replay");

        Assert.Equal("Replay", selector.Text);
    }
}

public class ControlThreadTests
{
    [Fact]
    public void ChangeFromAPoolThreadRunsOnTheUiThread()
    {
        // As the title bar's switcher controls, hidden until OBS connects on a pool thread.
        using var form = new Form();
        var hidden = new Label { Visible = false };
        form.Controls.Add(hidden);
        form.Show();

        // The pool-thread call returns without creating the hidden label's window.
        Task.Run(() => hidden.SetVisible(true)).Wait();
        Assert.False(hidden.IsHandleCreated);

        // Running this thread's messages applies the change and creates the handle here.
        Application.DoEvents();
        Assert.True(hidden.Visible && hidden.IsHandleCreated);
    }
}
