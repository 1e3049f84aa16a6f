/*
 * Drives OBS over its websocket: it builds a version 4 or 5 handler from the connection settings,
 * rebuilds it when the version setting changes, and switches scenes while remembering the one to
 * return to. Handler events set IsConnected, refresh the scene list on connect and are passed on
 * through the switcher's own Connected and Disconnected subjects. SwitchToScene and
 * ReturnToPreviousScene work as a pair around ReturnScene, and errors from OBS are shown in
 * message boxes.
 */
using Bramevel.Types;
using OBSWebsocketDotNet;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reactive;
using System.Reactive.Subjects;
using System.Windows.Forms;

namespace Bramevel
{
    public class ObsSceneSwitcher : ReactiveObject
    {
        private IObsHandler _obs;
        private readonly List<string> _scenes = new List<string>();

        /// <summary>
        /// A read-only view over the list that UpdateScenes refills, not a snapshot.
        /// </summary>
        public ReadOnlyCollection<string> Scenes =>
            _scenes.AsReadOnly();

        public readonly ObsWebsocketArgs Args;

        public Subject<Unit> Connected = new Subject<Unit>();
        public Subject<Unit> Disconnected = new Subject<Unit>();

        [Reactive]
        public string ReturnScene { get; private set; }

        [Reactive]
        public bool IsConnected { get; private set; }

        public ObsSceneSwitcher(ObsWebsocketArgs args)
        {
            Args = args;

            InitializeObsHandler(args.Version);

            // Each later change of the Version setting replaces the handler.
            args.WhenAnyValue(x => x.Version)
                .Subscribe(InitializeObsHandler);
        }

        public void InitializeObsHandler(int version)
        {
            // The old handler's connection ends with it. Any version other than 4 gets the version
            // 5 handler.
            _obs?.Disconnect();
            _obs = Args.Version switch
            {
                4 => new ObsHandlerV4(),
                5 => new ObsHandlerV5(),
                _ => new ObsHandlerV5()
            };

            _obs.Connected
                .Subscribe(_ =>
                {
                    IsConnected = true;
                    UpdateScenes();
                });

            _obs.Disconnected
                .Subscribe(_ => { IsConnected = false; });

            // Passed on to this switcher's own subjects, so code that subscribed to them before a
            // rebuild hears the current handler.
            _obs.Connected.Subscribe(Connected);
            _obs.Disconnected.Subscribe(Disconnected);
        }

        public void TryObsConnect()
        {
            try
            {
                _obs.Connect($"ws://{Args.Address}:{Args.Port}/", Args.Password);
            }
            catch (AuthFailureException)
            {
                MessageBox.Show("Password was rejected by OBS.");
            }
            catch (ArgumentException)
            {
                MessageBox.Show("Invalid server address.");
            }
        }

        public void UpdateScenes()
        {
            _scenes.Clear();
            _scenes.AddRange(_obs.GetListOfSceneNames());
        }

        public void Disconnect()
        {
            _obs.Disconnect();
        }

        public void SwitchToScene(string targetScene)
        {
            if (!_obs.IsConnected)
                return;

            if (string.IsNullOrEmpty(targetScene))
            {
                MessageBox.Show("Playback scene has not been set.");
                return;
            }

            // Only the first switch records the scene to return to, so several switches in a row
            // still return to the scene shown before them.
            if (string.IsNullOrEmpty(ReturnScene))
                ReturnScene = _obs.GetCurrentSceneName();

            try
            {
                _obs.SetCurrentScene(targetScene);
            }
            catch (ErrorResponseException e)
            {
                MessageBox.Show(e.Message);
            }
        }

        public void ReturnToPreviousScene()
        {
            if (!_obs.IsConnected || String.IsNullOrEmpty(ReturnScene))
                return;

            try
            {
                _obs.SetCurrentScene(ReturnScene);
                // Cleared only after OBS accepted the switch, so a failed return keeps the scene
                // for another try.
                ReturnScene = String.Empty;
            }
            catch (ErrorResponseException e)
            {
                MessageBox.Show(e.Message);
            }
        }
    }
}
