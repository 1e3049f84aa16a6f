using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using OBSWebsocketDotNet;
using OBSWebsocketDotNet.Communication;

namespace Bramevel.Types;

/// <summary>
/// Adapter for the obs-websocket v5 protocol. In v5, the current scene is the program scene.
/// </summary>
public class ObsHandlerV5 : IObsHandler
{
    private readonly OBSWebsocket _obs;

    public ObsHandlerV5()
    {
        _obs = new();
        Observable.FromEventPattern<EventArgs>(_obs, "Connected").Subscribe(_ => Connected.OnNext(Unit.Default));
        // In v5, Disconnected carries ObsDisconnectionInfo, so the event type differs from v4. Connect
        // reads it to tell a rejected password.
        Observable.FromEventPattern<ObsDisconnectionInfo>(_obs, "Disconnected")
            .Subscribe(x => { _disconnection = x.EventArgs; Disconnected.OnNext(Unit.Default); });
    }

    private ObsDisconnectionInfo _disconnection;

    public Subject<Unit> Connected { get; set; } = new();
    public Subject<Unit> Disconnected { get; set; } = new();

    public bool IsConnected => _obs.IsConnected;

    public void Connect(string url, string password)
    {
        // ConnectAsync returns before the connection exists. This waits for the handshake, so a
        // rejected password (close code 4009) throws here as it does in v4.
        _obs.ConnectAsync(url, password);
        _disconnection = null;
        SpinWait.SpinUntil(() => _obs.IsConnected || _disconnection != null, TimeSpan.FromSeconds(10));
        if (_disconnection?.ObsCloseCode == ObsCloseCodes.AuthenticationFailed)
            throw new AuthFailureException();
    }

    public void Disconnect()
    {
        _obs.Disconnect();
    }

    public string GetCurrentSceneName()
    {
        return _obs.GetCurrentProgramScene();
    }

    public IEnumerable<string> GetListOfSceneNames()
    {
        return _obs.GetSceneList().Scenes.Select(x => x.Name);
    }

    public void SetCurrentScene(string sceneName)
    {
        _obs.SetCurrentProgramScene(sceneName);
    }
}
