/*
 * Holds the playback settings as reactive properties marked for serialization. PlaybackHandler
 * reads them on each Start and Stop, and watches the NDI and projector toggles to switch those
 * players on or off.
 */
using System.Runtime.Serialization;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Bramevel.Types
{
    public class PlaybackArgs : ReactiveObject
    {
        [DataMember][Reactive] public bool  FileOutputEnabled { get; set; }
        [DataMember][Reactive] public bool  NdiOutputEnabled { get; set; }
        [DataMember][Reactive] public bool  ProjectorOutputEnabled { get; set; }
        [DataMember][Reactive] public bool  ShowMilliseconds { get; set; }
        [DataMember][Reactive] public bool  ProgressBarEnabled { get; set; }
        [DataMember][Reactive] public int   ProgressBarDuration { get; set; }
        [DataMember][Reactive] public bool  ObsSceneSwitcherEnabled { get; set; }
        [DataMember][Reactive] public string ObsTargetScene { get; set; }
        /// <summary>
        /// When set, PlaybackHandler.Start uses ObsTargetScene even when a caller passes its own
        /// scene.
        /// </summary>
        [DataMember][Reactive] public bool  ObsTargetSceneLocked { get; set; }
        [DataMember][Reactive] public bool  ObsEndBufferEnabled { get; set; }
        /// <summary>
        /// Taken as milliseconds by PlaybackHandler, both to shorten the countdown and to delay the
        /// media stop.
        /// </summary>
        [DataMember][Reactive] public int   ObsEndBufferDuration { get; set; }
        
        /// <summary>
        /// Everything not set here keeps its type default: all outputs off, scene not locked, no
        /// end buffer.
        /// </summary>
        public PlaybackArgs()
        {
            ShowMilliseconds = true;
            ProgressBarEnabled = true;
            ProgressBarDuration = 5;
            ObsSceneSwitcherEnabled = true;
            ObsTargetScene = "";
        }
    }
}
