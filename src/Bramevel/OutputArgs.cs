/*
 * Holds the output options for a render: slow motion, mute, background music, audio track and
 * crossfade, with defaults set in the constructor. The ShouldSerialize methods leave out each
 * value that still equals its default, so saved settings list only what was changed.
 */
using MoreLinq;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System;
using System.Runtime.Serialization;

namespace Bramevel
{
    public class OutputArgs : ReactiveObject
    {
        [DataMember]
        [Reactive]
        public bool Slow { get; set; }

        [DataMember]
        [Reactive]
        public string SlowSpeed { get; set; }

        [DataMember]
        [Reactive]
        public bool Mute { get; set; }

        [DataMember]
        [Reactive]
        public bool Music { get; set; }

        [DataMember]
        [Reactive]
        public string MusicPath { get; set; }

        [DataMember]
        [Reactive]
        public int MusicVolume { get; set; }

        [DataMember]
        [Reactive]
        public int AudioTrack { get; set; }

        [DataMember]
        [Reactive]
        public string Crossfade { get; set; }

        [DataMember]
        [Reactive]
        public int CrossfadeDuration { get; set; }

        public OutputArgs()
        {
            SlowSpeed = "33%";
            MusicVolume = 100;
            AudioTrack = 1;
            Crossfade = "none";
            CrossfadeDuration = 600;
        }

        /// <summary>
        /// Turns a percentage string into a fraction, e.g. "33%" gives 0.33; a string that is not a
        /// number once % is removed makes double.Parse throw.
        /// </summary>
        public double SlowSpeedAsDouble()
        {
            return double
                .Parse(SlowSpeed.Replace("%", String.Empty)) / 100.0;
        }

        public void SetNextAudioTrack()
        {
            // Steps through tracks 1 to 6 and wraps: 5 becomes 6, 6 becomes 1; picking a track
            // also unmutes.
            AudioTrack = AudioTrack > 5 ? 1 : AudioTrack + 1;
            Mute = false;
        }

        public bool ShouldSerializeSlow()
            => Slow;

        public bool ShouldSerializeMute()
            => Mute;

        public bool ShouldSerializeMusic()
            => Music;

        public bool ShouldSerializeMusicPath()
            => !String.IsNullOrEmpty(MusicPath);

        public bool ShouldSerializeMusicVolume()
            => MusicVolume != 100;

        public bool ShouldSerializeAudioTrack()
            => AudioTrack != 1;

        /// <summary>
        /// Compared with the same literal the constructor sets, so "none" counts as the default
        /// crossfade.
        /// </summary>
        public bool ShouldSerializeCrossfade()
            => Crossfade != "none";

        public bool ShouldSerializeCrossfadeDuration()
            => CrossfadeDuration != 600;
    }
}
