/*
 * Connects to OBS by URL and password and disconnects. Reads, lists and sets scenes, and signals
 * connect and disconnect through subjects.
 */
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Subjects;

namespace Bramevel.Types;

public interface IObsHandler
{
	bool IsConnected { get; }
	void Connect(string url, string password);
	void Disconnect();
	string GetCurrentSceneName();
	IEnumerable<string> GetListOfSceneNames();
	void SetCurrentScene(string sceneName);
	Subject<Unit> Connected { get; set; }
	Subject<Unit> Disconnected { get; set; }
}
