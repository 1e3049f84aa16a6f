/*
 * Builds and runs ffmpeg command lines that trim, slow, join or crossfade a list of clips and can
 * add a music track. It also asks ffprobe for durations and stream details, and asks ffmpeg for
 * thumbnails. Each InputFile writes its own trim and slow filters and keeps, in VideoPad and
 * AudioPad, the label of the last stream it produced. FFmpegProcessMedia then chains those labels
 * through concat or xfade and maps whichever labels the last clip ends up holding. Because
 * building the filter text rewrites the pads, the graph must be generated before the -map
 * arguments are chosen. CommandBuilder builds a similar command in one string, piece by piece,
 * labelling each filter output by clip and entry position.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Bramevel;
using SimpleExec;

namespace DraneNex
{
    /// <summary>
    /// One clip in an edit list. Parent must be the list that holds it, since Index and the
    /// crossfade code find neighbours through it.
    /// </summary>
    public class InputFile
    {
        /// <summary>
        /// The audio track is counted from 1. Filter leaves track 1 as plain a and turns track 2
        /// into the selector a:1.
        /// </summary>
        public int AudioTrack { get; set; } = 1;
        /// <summary>
        /// Crossfade length in milliseconds. GetXFadeDuration turns 600 into "0.6", and
        /// CrossfadeOffset subtracts it once per clip.
        /// </summary>
        public int CrossfadeDuration { get; set; } = 600;

        public bool IsVideo;
        public List<InputFile> Parent;
        public string Path { get; set; }
        public TimeSpan Duration { get; set; }
        /// <summary>
        /// Times in the source. Setting either InPoint or OutPoint makes the clip need trim
        /// filters.
        /// </summary>
        public TimeSpan? InPoint { get; set; }
        public TimeSpan? OutPoint { get; set; }
        public bool Slow { get; set; }
        public string SlowSpeed { get; set; }
        public bool Mute { get; set; }
        public string Crossfade { get; set; }

        /// <summary>
        /// Found by searching Parent each time it is read. A clip that is not in Parent gives -1.
        /// </summary>
        public int Index => Parent.IndexOf(this);

        /// <summary>
        /// Label of the latest video stream for this clip. Filter and the crossfade builders
        /// rewrite it, so later filters and -map read the end of the chain.
        /// </summary>
        public string VideoPad { get; set; }
        public string AudioPad { get; set; }

        /// <summary>
        /// Length after trimming and slowing. With an in point of 4.2 s, an out point of 21 s and
        /// SlowSpeed "50%", the 16.8 s cut becomes 33.6 s. A null OutPoint falls back to Duration,
        /// and a null InPoint falls back to zero.
        /// </summary>
        public TimeSpan DurationEdited()
        {
            var dur = (OutPoint ?? Duration) - (InPoint ?? TimeSpan.Zero);
            if (Slow)
            {
                // Duration() makes the span non-negative before the division. Dividing by a
                // fraction below one lengthens the clip.
                dur = new TimeSpan((long)(dur.Duration().Ticks / SlowSpeedDouble()));
            }
            return dur;
        }

        /// <summary>
        /// Speed as a fraction of normal. Any SlowSpeed other than the four listed values throws,
        /// so Slow must only be used with one of them.
        /// </summary>
        private double SlowSpeedDouble()
        {
            switch (SlowSpeed)
            {
                case "25%":
                    return 0.25;
                case "33%":
                    return 0.3333;
                case "50%":
                    return 0.5;
                case "67%":
                    return 0.6666;
                default:
                    throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// The setpts multiplier for the same speeds, roughly the reciprocal of SlowSpeedDouble:
        /// "50%" stretches timestamps by 2.0.
        /// </summary>
        private string SlowSpeedRatio()
        {
            switch (SlowSpeed)
            {
                case "25%":
                    return "4.0";
                case "33%":
                    return "3.0";
                case "50%":
                    return "2.0";
                case "67%":
                    return "1.5";
                default:
                    throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Writes this clip's trim and slow filters, one graph line each ending in ";\n", and
        /// leaves VideoPad and AudioPad naming the last outputs. Every call starts again from the
        /// raw input pads, so calling it twice gives the same text. A clip with no trim and no slow
        /// yields an empty string.
        /// </summary>
        public string Filter()
        {
            string filterString = "";

            VideoPad = $"[{Index}:v]";
            // A muted clip gets an empty audio pad, so no audio filters or concat audio inputs are
            // written for it. Track 3 of input 2 becomes "[2:a:2]".
            AudioPad = Mute ? "" : $"[{Index}:a{(AudioTrack == 1 ? string.Empty : (":" + (AudioTrack - 1)))}]";

            // ------------------------
            // trim
            // ------------------------

            string Trim()
            {
                // Times are written as total seconds with milliseconds, so 1:05.2 is written as
                // 65.200.
                if (InPoint != null && OutPoint == null)
                    return "start=" + InPoint?.TotalSeconds.ToString("0.000", CultureInfo.InvariantCulture);
                else if (OutPoint != null && InPoint == null)
                    return "end=" + OutPoint?.TotalSeconds.ToString("0.000", CultureInfo.InvariantCulture);
                else if (InPoint != null && OutPoint != null)
                    return "start=" + InPoint?.TotalSeconds.ToString("0.000", CultureInfo.InvariantCulture) +
                    ":end=" + OutPoint?.TotalSeconds.ToString("0.000", CultureInfo.InvariantCulture);
                else throw new InvalidOperationException();
            }

            // console example: -filter_complex
            //                       "
            //                       [0:v]trim=start=4.200:end=21.000,setpts=PTS-STARTPTS[trim0];
            //                       [0:a]atrim=start=4.200:end=21.000,asetpts=PTS-STARTPTS[atrim0];

            if (InPoint != null || OutPoint != null)
            {
                // The assignment inside the interpolation writes the new label at the end of the
                // filter and also stores it. The audio and slow steps below therefore read
                // "[trimN]" and not the raw input. setpts=PTS-STARTPTS restarts timestamps at zero
                // after the cut.
                filterString +=
                    $"{VideoPad}trim={Trim()},setpts=PTS-STARTPTS{(VideoPad = $"[trim{Index}]")};\n";

                if (!Mute)
                {
                    filterString +=
                        $"{AudioPad}atrim={Trim()},asetpts=PTS-STARTPTS{(AudioPad = $"[atrim{Index}]")};\n";
                }
            }

            // ------------------------
            // slow
            // ------------------------

            if (Slow)
            {
                // Only video is slowed. FFmpegProcessMedia mutes every clip whenever any clip is
                // slow, so no audio is left out of step.
                filterString +=
                    $"{VideoPad}setpts={SlowSpeedRatio()}*PTS{(VideoPad = $"[slow{Index}]")};\n";
            }

            return filterString;
        }

        /// <summary>
        /// Joins this clip to the next one in Parent with a fixed 0.6 s xfade at the given offset.
        /// The output labels are stored on the next clip, so a following join continues from them.
        /// It must not be called on the last clip, where Parent[Index + 1] is out of range.
        /// </summary>
        public string CrossfadeFilter(string nextVideoPad, string nextAudioPad, string offset)
        {
            var filterString =
                VideoPad + nextVideoPad + $"xfade=transition={Crossfade}:duration=0.6:offset={offset}{(Parent[Index + 1].VideoPad = $"[xfade{Index}]")};";

            if (!Mute)
            {
                filterString +=
                    Environment.NewLine + AudioPad + nextAudioPad + $"acrossfade=d=0.6{(Parent[Index + 1].AudioPad = $"[afade{Index}]")};";
            }

            return filterString;
        }
    }

    public class MediaInfo
    {
        public TimeSpan Duration;
    }

    public static class Methods
    {
        // Windows has ffmpeg beside the program; elsewhere ffmpeg and ffprobe come from PATH.
        private static readonly bool onWindows = Environment.OSVersion.Platform == PlatformID.Win32NT;
        private static readonly string ffprobePath = onWindows ? "ffprobe.exe" : "ffprobe";
        internal static readonly string ffmpegPath = onWindows ? "bin\\ffmpeg.exe" : "ffmpeg";

        /// <summary>
        /// Builds one ffmpeg call from the clips, output options and encoder settings, then runs
        /// it. It returns false, after a message box, when ffmpeg exits with an error. It changes
        /// the inputs: Mute, Crossfade and both pads are overwritten for this run. An empty inputs
        /// list throws from the first Aggregate.
        /// </summary>
        public static async Task<bool> FFmpegProcessMedia(
            List<InputFile> inputs,
            OutputArgs args,
            EncoderArgs encoder,
            string outputPath,
            bool runSynchronously = false)
        {
            // Settings are made uniform first, because the filter builders read Mute and Crossfade
            // per clip. If any clip is muted or slowed, or the output is muted, every clip is
            // muted. If any clip crossfades, clips set to "none" get "fade", so every join is an
            // xfade.
            inputs.ForEach(x =>
            {
                if (MuteRequired())
                    x.Mute = true;
                if (CrossfadeRequired() && x.Crossfade == "none")
                    x.Crossfade = "fade";
            });

            // ------------------------
            // inputs
            // ------------------------

            //-i "clips/VID_20221217_131709803.mp4"
            //-i "clips/VID_20221227_154333752.mp4"
            var ffmpegInputs =
                inputs.Select(x => $"\t-i \"{x.Path}\"")
                    .Aggregate((f, s) => f + "\n" + s);

            // ------------------------
            // inputs: music
            // ------------------------

            //-i "clips/audio.mp3"
            var ffmpegInputs_Music =
                String.Empty;

            // The music file is added after all clips, so its input index equals inputs.Count,
            // which the music filters use.
            if (MusicRequired())
            {
                ffmpegInputs_Music =
                    $"\n\t-i \"{args.MusicPath}\"";
            }

            // ------------------------
            // encoder
            // ------------------------

            var encoderString = GetEncoderString(encoder);

            // ------------------------
            // filter complex
            // ------------------------

            string ffmpegFilters =
                FilterComplexRequired() ? FilterComplex() : String.Empty;

            // ------------------------
            // select audio
            // ------------------------

            var ffmpegSelectAudio =
                GetAudioMode() switch
                {
                    AudioMode.NoAudio => "-an",
                    AudioMode.SourceOnly => $"-map:a {inputs.Last().AudioPad ?? $"0:a:{inputs.Last().AudioTrack - 1}"}",
                    AudioMode.MusicOnly => $"-map:a {inputs.Count}:a -filter:a {MusicVolumeFilter()}",
                    AudioMode.MusicMixedWithSource => $"-map:a [amix]",
                    _ => throw new InvalidOperationException()
                };

            // ------------------------
            // select video
            // ------------------------

            var ffmpegSelectVideo =
                ConcatFilterRequired() && !CrossfadeRequired() ?
                $"-map:v [concat]" :
                !FilterComplexRequired() ?
                $"-map:v 0:v" :
                inputs.Last().VideoPad == "[0:v]" ?
                $"-map:v 0:v" : $"-map:v {inputs.Last().VideoPad}";

            // ------------------------
            // final FFmpeg command
            // ------------------------

            var ffmpegCommand =
                ffmpegInputs + ffmpegInputs_Music + encoderString + "\n" + ffmpegFilters + "\n" + ffmpegSelectVideo + " " + ffmpegSelectAudio +
                " -shortest -y \"" + outputPath + "\"";

            // Only a nonzero ffmpeg exit is caught here; other exceptions go to the caller.
            try
            {
                // The command is built with newlines for layout, and these become spaces for
                // ffmpeg. The synchronous branch blocks the caller until ffmpeg finishes.
                if (runSynchronously)
                {
                    Command.Run(ffmpegPath, ffmpegCommand.Replace("\n", " "), createNoWindow: true);
                }
                else
                {
                    await Command.RunAsync(ffmpegPath, ffmpegCommand.Replace("\n", " "), createNoWindow: true);
                }
            }
            catch (ExitCodeException)
            {
                MessageBox.Show("Video processing failed.");
                return false;
            }
            return true;

            // Produces the whole -filter_complex argument: each clip's own filters, then the join
            // (an xfade chain or one concat), then the music mix. Trailing whitespace and
            // semicolons are trimmed before the closing quote, so the graph does not end in an
            // empty filter.
            string FilterComplex()
            {
                // The query is deferred and is run by both Any and Aggregate. Filter resets the
                // pads before writing, so the second run gives the same text and pads.
                var inputFilters =
                    inputs.Select(x => x.Filter())
                        .Where(filter => !string.IsNullOrEmpty(filter));

                var filterString = "";
                if (inputFilters.Any())
                    filterString = inputFilters.Aggregate((f, s) => f + s);

                var concatString = "";
                if (ConcatFilterRequired())
                {
                    if (CrossfadeRequired())
                    {
                        // Each clip except the last is joined to the next. Each join stores its
                        // output label on the next clip, so the joins chain and the last clip ends
                        // up holding the final labels that -map and MusicMixFilter read.
                        concatString +=
                            inputs.Where(x => x != inputs.Last())
                                .Select(x => CrossfadeFilter(x, inputs[x.Index + 1]))
                                .Aggregate((f, s) => f + "\n" + s);
                    }
                    else
                    {
                        // Lists every clip's current pads in order, such as
                        // "[trim0][atrim0][1:v][1:a]", then a concat with a=1 when audio is kept.
                        // The concat's audio label is stored on the last clip, so SourceOnly maps
                        // "[aconcat]". When everything is muted, that pad is left empty.
                        concatString +=
                            inputs.Select(x => x.VideoPad + x.AudioPad).Aggregate((f, s) => f + s) +
                            $"concat=n={inputs.Count(x => x.IsVideo)}:a={(!MuteRequired() ? "1" : "0")}[concat]{(inputs.Last().AudioPad = !MuteRequired() ? "[aconcat]" : string.Empty)};";
                    }
                }

                // remove dangling semicolons & newlines
                return ("-filter_complex\n\"\n" + filterString + concatString + MusicMixFilter())
                    .TrimEnd().TrimEnd(';') + "\n\"";
            }

            // The join used by FilterComplex. It takes input1's own CrossfadeDuration and an
            // offset worked out from the clip lengths, and it leaves out the audio join when
            // everything is muted.
            string CrossfadeFilter(InputFile input1, InputFile input2)
                => input1.VideoPad + input2.VideoPad +
                   "xfade=transition=" + input1.Crossfade +
                   ":duration=" + GetXFadeDuration(input1) +
                   ":offset=" + CrossfadeOffsetSeconds(input1) +
                   (input2.VideoPad = $"[xfade{input1.Index}]") + ";" +
                   (!MuteRequired()
                       ? "\n" + input1.AudioPad + input2.AudioPad + "acrossfade=d=" + GetXFadeDuration(input1) +
                         (input2.AudioPad = $"[afade{input1.Index}]") + ";"
                       : string.Empty);

            // Start time of the join after this clip in the growing output. It sums, for each clip
            // up to and including this one, the edited length minus this clip's crossfade. Clips
            // of 10 s and 8 s with 600 ms fades give 9.4 s for the first join and 9.4 + 7.4 = 16.8
            // s for the second. That is 0.6 s before the end of the 17.4 s output of the first
            // join.
            TimeSpan CrossfadeOffset(InputFile input)
                => inputs.Where(x => x.Index <= input.Index)
                    .Select(x => x.DurationEdited().Subtract(TimeSpan.FromMilliseconds(input.CrossfadeDuration)))
                    .Aggregate((f, s) => f.Add(s));

            // Invariant culture keeps a dot as the decimal separator whatever the system locale,
            // giving text such as "9.4".
            string CrossfadeOffsetSeconds(InputFile input)
                => (CrossfadeOffset(input).TotalMilliseconds / 1000d).ToString(CultureInfo.InvariantCulture);

            string MusicMixFilter()
            {
                if (GetAudioMode() != AudioMode.MusicMixedWithSource)
                    return string.Empty;

                // A plain concat leaves its audio in [aconcat]. Otherwise the last clip's pad
                // names the end of the crossfade chain or, for a single clip, its trimmed or raw
                // audio.
                var sourcePad = (ConcatFilterRequired() && !CrossfadeRequired())
                    ? "[aconcat]"
                    : inputs.Last().AudioPad;

                // The music gets its volume in its own branch and is mixed with duration=shortest,
                // so the mix ends with whichever is shorter, music or clips.
                return $"\n[{inputs.Count}:a]{MusicVolumeFilter()}[music];{sourcePad}[music]amix=inputs=2:duration=shortest[amix];";
            }

            // MusicVolume is a percentage: 80 gives "volume=0.8".
            string MusicVolumeFilter()
                => "volume=" + ((decimal)args.MusicVolume / 100).ToString(CultureInfo.InvariantCulture);

            // A graph is needed to join clips, to trim or slow any clip, or to mix music with clip
            // audio. Music on its own uses -filter:a instead.
            bool FilterComplexRequired()
                => ConcatFilterRequired() ||
                   inputs.Any(x => x.Slow) ||
                   inputs.Any(x => x.InPoint != null) ||
                   inputs.Any(x => x.OutPoint != null) ||
                   GetAudioMode() == AudioMode.MusicMixedWithSource;

            bool ConcatFilterRequired() => inputs.Count > 1;

            bool CrossfadeRequired() => inputs.Any(x => x.Crossfade != "none");

            // Slowing forces silence because only video timestamps are stretched.
            bool MuteRequired() => inputs.Any(x => x.Mute) || inputs.Any(x => x.Slow) || args.Mute;

            bool MusicRequired() => args.Music && !string.IsNullOrEmpty(args.MusicPath);

            // Mute takes precedence over clip sound. A muted output carries music alone if there
            // is music, and no audio otherwise; an unmuted output with music mixes both.
            AudioMode GetAudioMode()
            {
                if (MuteRequired() && !MusicRequired())
                    return AudioMode.NoAudio;
                if (MuteRequired() && MusicRequired())
                    return AudioMode.MusicOnly;
                if (MusicRequired())
                    return AudioMode.MusicMixedWithSource;
                return AudioMode.SourceOnly;
            }
        }

        /// <summary>
        /// Reads the "h:mm:ss.ffffff" duration that ffprobe writes to its standard output. If it is
        /// missing or unparsable the result is zero rather than an error.
        /// </summary>
        public static async Task<TimeSpan> GetDuration(string inputPath)
        {
            // -sexagesimal asks for the h:mm:ss form, and csv=p=0 drops the section name so only
            // the value is printed.
            var args = $" -v error -show_entries format=duration -sexagesimal -of csv=p=0 -i \"{inputPath}\"";
            var stdout = await Command.ReadAsync(ffprobePath, args);
            var duration = stdout.Trim();
            TimeSpan.TryParse(duration, out var parsedDuration);

            return parsedDuration;
        }
        /// <summary>
        /// Saves the first frame, scaled to 640x360, as a PNG under clips/thumbnails relative to
        /// the working directory. The file is named after the input without its extension and
        /// overwrites any earlier one.
        /// </summary>
        public static async Task GenerateThumbnail(string inputPath)
        {
            var outputPath = "clips/thumbnails/" + Path.GetFileNameWithoutExtension(inputPath);
            await Command.RunAsync(ffmpegPath, $" -i \"{inputPath}\" -vframes 1 -s 640x360 -y \"{outputPath}.png\"", createNoWindow: true);
        }

        /// <summary>
        /// Returns ffprobe's JSON description of the container and every stream as raw text, for
        /// the caller to parse.
        /// </summary>
        public static async Task<string> ProbeMedia(string path)
        {
            string args = $" -print_format json -show_format -show_streams \"{path}\"";
            return await Command.ReadAsync(ffprobePath, args);
        }

        /// <summary>
        /// Builds the video codec options that follow the inputs, on a new tab-indented line. With
        /// the cap enabled, a BitrateMax of 8000 adds -maxrate:v 8000k -bufsize 16000k, a buffer
        /// twice the rate. Any encoder type other than the two handled throws.
        /// </summary>
        internal static string GetEncoderString(EncoderArgs encoder)
        {
            var encoderArg = encoder.Encoder switch
            {
                EncoderArgs.EncoderTypes.X264 =>
                    $"libx264 -preset {encoder.X264Preset} -crf {encoder.X264ConstantRateFactor}" +
                    $"{(encoder.X264ThreadLimitEnabled ? " -threads " + encoder.X264ThreadLimit : "")}",
                EncoderArgs.EncoderTypes.Nvenc => $"h264_nvenc -cq:v {encoder.NvencConstantQuality}",
                _ => throw new InvalidOperationException()
            };
            var command =
                $"\n\t-c:v {encoderArg}";

            if (encoder.BitrateMaxEnabled)
            {
                command += $" -maxrate:v {encoder.BitrateMax}k -bufsize {encoder.BitrateMax * 2}k";
            }

            return command;
        }

        /// <summary>
        /// Converts milliseconds to seconds as invariant text: 600 becomes "0.6" and 1000 becomes
        /// "1".
        /// </summary>
        internal static string GetXFadeDuration(
            InputFile input)
        => ((decimal)input.CrossfadeDuration / 1000)
            .ToString(CultureInfo.InvariantCulture);

        enum AudioMode
        {
            NoAudio,
            SourceOnly,
            MusicOnly,
            MusicMixedWithSource
        }
    }

    /// <summary>
    /// Builds an ffmpeg argument string by appending pieces in call order, so inputs must be added
    /// before the encoder and filters. The string starts as null, and each append concatenates onto
    /// it.
    /// </summary>
    public class CommandBuilder
    {
        private string _command;
        public string Command => _command;
        private List<InputFile> _inputs = new();
        private string _musicPath;

        public CommandBuilder()
        {

        }

        /// <summary>
        /// Keeps the clips for the filter step and writes one -i per clip, so clip N becomes ffmpeg
        /// input N.
        /// </summary>
        public void AddInputs(List<InputFile> inputs)
        {
            _inputs.AddRange(inputs);
            inputs.ForEach(x => AppendInputString(x.Path));
        }

        public void AddMusicTrack(string path)
        {
            _musicPath = path;
        }

        public void AppendInputString(string path)
        {
            _command += $"\n\t-i \"{path}\"";
        }

        /// <summary>
        /// Writes the same encoder options as Methods.GetEncoderString, after an extra blank line.
        /// </summary>
        public void AppendEncoderString(EncoderArgs encoder)
        {
            var encoderArg = encoder.Encoder switch
            {
                EncoderArgs.EncoderTypes.X264 =>
                    $"libx264 -preset {encoder.X264Preset} -crf {encoder.X264ConstantRateFactor}" +
                    $"{(encoder.X264ThreadLimitEnabled ? " -threads " + encoder.X264ThreadLimit : "")}",
                EncoderArgs.EncoderTypes.Nvenc => $"h264_nvenc -cq:v {encoder.NvencConstantQuality}",
                _ => throw new InvalidOperationException()
            };

            _command += $"\n\n\t-c:v {encoderArg}";

            if (encoder.BitrateMaxEnabled)
            {
                _command += $" -maxrate:v {encoder.BitrateMax}k -bufsize {encoder.BitrateMax * 2}k";
            }
        }

        /// <summary>
        /// Writes each clip's trim and slow filters, then a join when there is more than one clip,
        /// choosing a crossfade if any clip asks for one.
        /// </summary>
        public void AppendFilterComplexString()
        {
            List<List<FilterEntry>> inputFilters = new();

            _inputs.ForEach(x => inputFilters.Add(GenerateFilterEntries(x)));

            // if the total length of the filter list is 0, return.
            if (!inputFilters.Any())
                return;

            // insert start of filter_complex
            _command += "\n\t-filter_complex\n\t\"";

            // insert input filters
            AppendInputFilters(inputFilters);

            // if no concatenation is required, return

            if (_inputs.Count <= 1)
                return;

            // insert concatenation filters

            if (_inputs.Any(x => x.Crossfade != "none"))
                AppendCrossfadeFilter();
            else AppendConcatFilter();
        }

        /// <summary>
        /// Lists this clip's filters without labels, tagged as video or audio so AppendInputFilters
        /// can chain each kind separately. Audio trim is skipped for muted clips, and slowing
        /// touches video only.
        /// </summary>
        private List<FilterEntry> GenerateFilterEntries(InputFile input)
        {
            var entries = new List<FilterEntry>();

            if (input.InPoint != null || input.OutPoint != null)
            {
                entries.Add(new FilterEntry(
                    "trim=" + Trim() + ",setpts=PTS-STARTPTS",
                    FilterType.Video));
                if (!input.Mute)
                {
                    entries.Add(new FilterEntry(
                        "atrim=" + Trim() + ",asetpts=PTS-STARTPTS",
                        FilterType.Audio));
                }
            }

            // ------------------------
            // slow
            // ------------------------

            if (input.Slow)
            {
                entries.Add(new FilterEntry(
                    "setpts=" + SlowSpeedRatio() + "*PTS",
                    FilterType.Video));
            }

            return entries;

            string Trim()
            {
                if (input.InPoint != null && input.OutPoint == null)
                    return "start=" + input.InPoint?.TotalSeconds.ToString("0.000", CultureInfo.InvariantCulture);
                else if (input.OutPoint != null && input.InPoint == null)
                    return "end=" + input.OutPoint?.TotalSeconds.ToString("0.000", CultureInfo.InvariantCulture);
                else if (input.InPoint != null && input.OutPoint != null)
                    return "start=" + input.InPoint?.TotalSeconds.ToString("0.000", CultureInfo.InvariantCulture) +
                    ":end=" + input.OutPoint?.TotalSeconds.ToString("0.000", CultureInfo.InvariantCulture);
                else throw new InvalidOperationException();
            }

            string SlowSpeedRatio()
            {
                switch (input.SlowSpeed)
                {
                    case "25%":
                        return "4.0";
                    case "33%":
                        return "3.0";
                    case "50%":
                        return "2.0";
                    case "67%":
                        return "1.5";
                    default:
                        throw new InvalidOperationException();
                }
            }
        }

        /// <summary>
        /// Chains each clip's entries by kind: the first video entry reads [N:v], and each output
        /// is named from the clip and the entry's place in its list. A clip with trim and slow
        /// gives [1:v]…[1v0], [1:a]…[1a1], then [1v0]…[1v2]. Audio starts from [N:a], not from the
        /// AudioTrack selection.
        /// </summary>
        private void AppendInputFilters(List<List<FilterEntry>> filters)
        {
            foreach (var entries in filters)
            {
                // IndexOf compares the lists by reference, and each input has a list of its own, so
                // this is the input's position.
                string videoPad = $"[{filters.IndexOf(entries)}:v]";
                string audioPad = $"[{filters.IndexOf(entries)}:a]";

                foreach (var entry in entries)
                {
                    if (entry.Type == FilterType.Video)
                    {
                        _command +=
                            $"\n\t{videoPad}{entry.FilterText}{(videoPad = $"[{filters.IndexOf(entries)}v{entries.IndexOf(entry)}]")};";
                        continue;
                    }

                    if (entry.Type == FilterType.Audio)
                    {
                        _command +=
                            $"\n\t{audioPad}{entry.FilterText}{(audioPad = $"[{filters.IndexOf(entries)}a{entries.IndexOf(entry)}]")};";
                    }
                }
            }
        }

        private void AppendConcatFilter()
        {

        }

        private void AppendCrossfadeFilter()
        {

        }
    }
}
