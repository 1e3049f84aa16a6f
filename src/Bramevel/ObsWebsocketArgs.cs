/*
 * Connection settings for the OBS websocket; ObsSceneSwitcher rebuilds its handler when Version
 * changes and reads Address, Port and Password to connect.
 */
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System.Runtime.Serialization;

namespace Bramevel
{
    public class ObsWebsocketArgs : ReactiveObject
    {
        [DataMember]
        [Reactive]
        public int Version { get; set; }

        [DataMember]
        [Reactive]
        public string Address { get; set; }

        [DataMember]
        [Reactive]
        public int Port { get; set; }

        [DataMember]
        [Reactive]
        public string Password { get; set; }

        [DataMember]
        [Reactive]
        public bool ConnectAtStartup { get; set; }

        /// <summary>
        /// Version 5 matches the handler the switcher falls back to.
        /// </summary>
        public ObsWebsocketArgs()
        {
            Version = 5;
            Address = "127.0.0.1";
            Port = 4444;
        }
    }
}
