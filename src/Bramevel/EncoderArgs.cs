/*
 * Encoder settings for two encoder types, X264 and Nvenc, each with its own quality value, plus a
 * maximum bitrate and an x264 thread limit that each have their own on/off flag. All of them raise
 * change notifications and are marked for serialization.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System.Runtime.Serialization;

namespace Bramevel
{
    public class EncoderArgs : ReactiveObject
    {
        public enum EncoderTypes
        {
            X264,
            Nvenc
        }

        public enum X264Presets
        {
            ultrafast,
            superfast,
            veryfast,
            faster,
            fast,
            medium,
            slow,
            slower,
            veryslow
        }

        [DataMember]
        [Reactive]
        [JsonConverter(typeof(StringEnumConverter))]
        public EncoderTypes Encoder { get; set; }

        [DataMember]
        [Reactive]
        public bool BitrateMaxEnabled { get; set; }

        [DataMember]
        [Reactive]
        public int BitrateMax { get; set; }

        [DataMember]
        [Reactive]
        public int X264ConstantRateFactor { get; set; }

        [DataMember]
        [Reactive]
        [JsonConverter(typeof(StringEnumConverter))]
        public X264Presets X264Preset { get; set; }

        [DataMember]
        [Reactive]
        public bool X264ThreadLimitEnabled { get; set; }

        [DataMember]
        [Reactive]
        public int X264ThreadLimit { get; set; }

        [DataMember]
        [Reactive]
        public int NvencConstantQuality { get; set; }

        /// <summary>
        /// Defaults for a new instance: rate factor 17, preset veryfast, four threads, Nvenc
        /// quality 19.
        /// </summary>
        public EncoderArgs()
        {
            X264ConstantRateFactor = 17;
            X264Preset = X264Presets.veryfast;
            X264ThreadLimit = 4;
            NvencConstantQuality = 19;
        }
    }
}
