/*
 * Adapts a v4 OBS websocket client to IObsHandler: the client's Connected and Disconnected events
 * are relayed into Rx subjects, and connect, disconnect, current scene lookup, scene listing and
 * scene switching pass straight through to the client.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using OBSWebsocketDotNet;

namespace Bramevel.Types;

public class ObsHandlerV4 : IObsHandler
{
    private readonly OBSWebsocket _obs;

    public ObsHandlerV4()
    {
        _obs = new();
        // The lambda reads the Connected property each time the event fires, so a subject assigned
        // later through the public setter still receives the Unit.
        Observable.FromEventPattern<EventArgs>(_obs, "Connected").Subscribe(_ => Connected.OnNext(Unit.Default));
        Observable.FromEventPattern<EventArgs>(_obs, "Disconnected").Subscribe(_ => Disconnected.OnNext(Unit.Default));
    }

    public Subject<Unit> Connected { get; set; } = new();
    public Subject<Unit> Disconnected { get; set; } = new();

    public bool IsConnected => _obs.IsConnected;

    public void Connect(string url, string password)
    {
        // This Connect call runs synchronously and may throw on failure. The V5 handler starts an
        // asynchronous connect and waits for its handshake instead.
        _obs.Connect(url, password);
    }

    public void Disconnect()
    {
        _obs.Disconnect();
    }

    public string GetCurrentSceneName()
    {
        return _obs.GetCurrentScene().Name;
    }

    public IEnumerable<string> GetListOfSceneNames()
    {
        // The scene list is fetched when this method runs; only the projection to names waits
        // until the result is enumerated.
        return _obs.GetSceneList().Scenes.Select(x => x.Name);
    }

    public void SetCurrentScene(string sceneName)
    {
        _obs.SetCurrentScene(sceneName);
    }
}
