using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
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
        // In v5, Disconnected carries ObsDisconnectionInfo, so the event type differs from v4. The
        // details are dropped.
        Observable.FromEventPattern<ObsDisconnectionInfo>(_obs, "Disconnected")
            .Subscribe(_ => Disconnected.OnNext(Unit.Default));
    }

    public Subject<Unit> Connected { get; set; } = new();
    public Subject<Unit> Disconnected { get; set; } = new();

    public bool IsConnected => _obs.IsConnected;

    public void Connect(string url, string password)
    {
        // This returns before the connection exists. Callers should wait for Connected, because
        // IsConnected stays false until then.
        _obs.ConnectAsync(url, password);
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
