/*
 * Builds one ffmpeg command line that joins clips into a single output, then awaits the ffmpeg
 * run. The command lists the clip inputs, with an optional music input after them, then the video
 * encoder options, an optional filter graph and the stream mapping. GetFilterComplex runs before
 * GetMapping and updates the shared endPadVideo and endPadAudio, along with each input's pads and
 * Duration, so the mapping names whatever label the last filter wrote. Each trim, slow-motion,
 * join and music step chains onto the graph by taking the previous filter's output label as its
 * input.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading.Tasks;
using System.ComponentModel;
using System.Linq;
using MoreLinq;
using System.Text.RegularExpressions;
using Bramevel.Types;
using SimpleExec;

namespace Bramevel
{
    /// <summary>
    /// An older string builder for one ffmpeg command. It needs FfmpegInputFile and OutputFile,
    /// which this version lacks, and nothing calls it, so it stays out of the build (see README).
    /// </summary>
    public static partial class FfmpegMethods
    {
        public static async Task<OutputFile> FfmpegStringBuilder(List<Clip> clips, OutputArgs args, EncoderArgs encoder, string outputPath)
        {
            var inputs = new List<FfmpegInputFile>();
            foreach (Clip clip in clips)
                inputs.Add(new FfmpegInputFile(clip, inputs));

            // The final labels start as the first input's raw streams, and filters replace them.
            // With AudioTrack 2 the audio pad is "[0:a:1]"; with 1 or less it is "[0:a]".
            string endPadVideo = "0:v";
            string endPadAudio = "[0:a" + (args.AudioTrack is > 1 ? ":" + (args.AudioTrack - 1) : "") + "]";
            // Slow counts as mute, so slowed output never carries the clips' own audio, and only
            // the video timestamps are stretched.
            bool mute = args.Mute || args.Slow;
            // Music is added as the input after all clips, so with three clips its pad is "[3:a]".
            string musicPad = $"[{inputs.Count()}:a]";

            string ffmpegtext = " \n"

                + GetInputs(inputs, args)
                + GetEncoderSettings(args, encoder) + "\n"
                + GetFilterComplex() + "\n\t"
                + GetMapping() + " -y \"" + outputPath + "\"";
            // The newlines and tabs only lay the text out for reading; the newlines become spaces,
            // so the arguments form one line.
            ffmpegtext = ffmpegtext.Replace("\n", " ");

            await Command.RunAsync("bin\\ffmpeg.exe", ffmpegtext);
            return new OutputFile(outputPath);

            string GetInputs(List<FfmpegInputFile> inputs, OutputArgs args)
            {
                string ret = "";
                foreach (FfmpegInputFile input in inputs)
                    ret = ret + "\t" + $"-i \"{input.Path}\"" + "\n";
                if (args.Music)
                    ret = ret + "\t" + $"-i \"{args.MusicPath}\"" + "\n";
                return ret;
            }

            string GetEncoderSettings(OutputArgs args, EncoderArgs encoder)
            {
                string ret = "\n\t" + "-c:v ";

                if (encoder.Encoder == EncoderArgs.EncoderTypes.Nvenc)
                    ret += $"h264_nvenc -cq:v {encoder.NvencConstantQuality}";

                if (encoder.Encoder == EncoderArgs.EncoderTypes.X264)
                    ret += $"libx264 -preset {encoder.X264Preset} -crf {encoder.X264ConstantRateFactor}" + (encoder.X264ThreadLimitEnabled ? " -threads " + encoder.X264ThreadLimit : "");

                // The buffer is twice the cap: BitrateMax 8000 gives "-maxrate:v 8000k -bufsize
                // 16000k".
                if (encoder.BitrateMaxEnabled)
                    ret += $" -maxrate:v {encoder.BitrateMax}k -bufsize {encoder.BitrateMax * 2}k";

                return ret;
            }

            string GetFilterComplex()
            {
                // With no graph, the mapping falls back to the raw input pads set before the
                // command is built.
                if (!GetUseFilterComplex())
                    return string.Empty;

                string ret = "\t" + "-filter_complex \n\t\t\"\n";
                List<string> filters = new();

                foreach (FfmpegInputFile input in inputs)
                {
                    int id = input.Index;
                    input.VideoPad = $"[{id}:v]";
                    input.AudioPad = $@"[{id}:a{(args.AudioTrack is > 1 ?":" + (args.AudioTrack - 1) : "")}]";

                    // Trimming resets timestamps to zero and shortens Duration: a 30 s clip with
                    // InPointTs 5 s and no out point becomes 25 s long.
                    if (input.Trim != FfmpegInputFile.TrimStyle.None)
                    {
                        // trim video
                        endPadVideo = $"[trim{id}]";
                        filters.Add(input.VideoPad + "trim=" + GetTrimTimestamp(input) + ",setpts=PTS-STARTPTS" + endPadVideo);
                        input.VideoPad = endPadVideo;

                        // trim audio
                        if (!mute)
                        {
                            endPadAudio = $"[atrim{id}]";
                            filters.Add(input.AudioPad + "atrim=" + GetTrimTimestamp(input) + ",asetpts=PTS-STARTPTS" + endPadAudio);
                            input.AudioPad = endPadAudio;
                        }

                        // adjust duration
                        input.Duration = (input.OutPointTs ?? input.Duration) - (input.InPointTs ?? TimeSpan.Zero);
                    }

                    // Slow speed stretches timestamps and Duration alike: at "50%" the filter is
                    // setpts=2.0*PTS, and a 25 s clip becomes 25 / 0.5 = 50 s.
                    if (args.Slow)
                    {
                        endPadVideo = $"[slow{id}]";
                        filters.Add(input.VideoPad + "setpts=" + GetSlowTimestamp().multiply + "*PTS" + endPadVideo);     
                        input.Duration = new TimeSpan((long)(input.Duration.Ticks / GetSlowTimestamp().divide));
                        input.VideoPad = endPadVideo;
                    }
                }

                // join inputs
                if (inputs.Count > 1)
                {     
                    string concatVideo = "";
                    if (args.Crossfade == "none")
                    {
                        // concat
                        foreach (FfmpegInputFile input in inputs)
                        {
                            concatVideo += input.VideoPad;
                            if (!mute)
                                concatVideo += input.AudioPad;
                        }
                        // Pads go video then audio for each clip, segment by segment as concat
                        // reads them; two untrimmed clips with audio give
                        // "[0:v][0:a][1:v][1:a]concat=n=2:a=1[concat][concatAudio]".
                        filters.Add($"{concatVideo}concat=n={inputs.Count()}:{(mute ? "a=0" : "a=1")}[concat]{(!mute ? "[concatAudio]" : "")}");

                        endPadVideo = "[concat]";
                        if (!mute)
                            endPadAudio = "[concatAudio]";
                    }
                    else
                    {
                        string fadeVideo = inputs[0].VideoPad;
                        string fadeAudio = inputs[0].AudioPad;

                        int n = 0;
                        double offset = 0;
                        // Each crossfade takes the running result and the next clip, so n clips
                        // give n−1 xfade steps; the last clip only hands on the final labels.
                        foreach ((FfmpegInputFile input, int i) in inputs.Select((f, n) => (f, n)))
                        {
                            if (input == inputs.Last())
                            {
                                endPadVideo = fadeVideo;
                                endPadAudio = fadeAudio;
                                continue;
                            }

                            // The offset is where a fade starts on the joined timeline. It grows
                            // by each clip's length less the 0.6 s overlap, so clips of 10 s, 8 s
                            // and 5 s give offsets 9.4 and 16.8, written with a dot under
                            // InvariantCulture.
                            offset += input.Duration.TotalMilliseconds / 1000 - 0.6;

                            // crossfade
                            filters.Add($"{fadeVideo}{inputs[i + 1].VideoPad}xfade=transition={args.Crossfade}:duration=0.6:offset={offset.ToString("G", System.Globalization.CultureInfo.InvariantCulture)}[xfade{n}]");
                            fadeVideo = $"[xfade{n}]";

                            if (!mute)
                            {
                                filters.Add($"{fadeAudio}{inputs[i + 1].AudioPad}" + "acrossfade=d=0.6" + $"[afade{n}]");
                                fadeAudio = $"[afade{n}]";
                            }

                            n++;
                        }
                    }
                }

                // adjust music
                if (args.Music && args.MusicVolume != 100)
                {
                    // MusicVolume is a percentage: 50 gives "volume=0.5", and at 100 no filter is
                    // added.
                    filters.Add($"{musicPad}volume={((decimal)args.MusicVolume / 100).ToString(System.Globalization.CultureInfo.InvariantCulture)}[volume]");
                    musicPad = "[volume]";
                }

                // mix music
                if (args.Music && !mute)
                {
                    // With duration=shortest, amix stops when the shorter of the clip audio and
                    // the music ends.
                    filters.Add(endPadAudio + musicPad + "amix=inputs=2:duration=shortest[music]");
                    endPadAudio = "[music]";
                }
                else if (args.Music && mute)
                {
                    // Muted output uses the music, volume-adjusted or raw, as its only audio.
                    endPadAudio = musicPad;
                }

                // Filters are joined with ";", and none follows the last one.
                foreach (string filter in filters)
                {
                    ret += "\t\t" + filter;
                    if (filter != filters.Last())
                        ret += ";"+"\n";
                }

                ret = ret + "\t\t" + "\n\"";
                return ret;
            }

            string GetTrimTimestamp(FfmpegInputFile input)
            {
                // Any other TrimStyle throws; this is reached only for inputs whose Trim is not
                // None.
                return input.Trim switch
                {
                    FfmpegInputFile.TrimStyle.Start => "start=" + input.InPoint,
                    FfmpegInputFile.TrimStyle.End => "end=" + input.OutPoint,
                    FfmpegInputFile.TrimStyle.Both => "start=" + input.InPoint + ":end=" + input.OutPoint,
                    _ => throw new InvalidOperationException(),
                };
            }

            (string multiply, double divide) GetSlowTimestamp()
            {
                string multiply;
                double divide;
                // Only the four listed speeds are accepted, and anything else throws. divide is
                // the speed as a fraction and lengthens Duration, while multiply is its inverse
                // for setpts.
                switch (args.SlowSpeed)
                {
                    case "25%":
                        multiply = "4.0";
                        divide = 0.25;
                        break;
                    case "33%":
                        multiply = "3.0";
                        divide = 0.3333;
                        break;
                    case "50%":
                        multiply = "2.0";
                        divide = 0.5;
                        break;
                    case "67%":
                        multiply = "1.5";
                        divide = 0.6666;
                        break;
                    default:
                        throw new InvalidOperationException();
                }
                return (multiply, divide);
            }

            string GetMapping()
            {
                string ret = "-map:v " + "\"" + endPadVideo + "\"";

                // a plain input pad loses its brackets and keeps its track, "[0:a:1]" gives 0:a:1
                var match = Regex.Match(endPadAudio, @"\d+:a(:\d+)?");
                if (match.Success)
                {
                    endPadAudio = match.Value;
                }

                // Audio is dropped only when the output is muted and has no music. Muted output
                // with music is cut to its shortest stream through +shortest with
                // max_interleave_delta 0; other output uses -shortest.
                if (mute && !args.Music)
                {
                    ret += " -an";
                }
                else
                {
                    ret = ret + " -map:a " + "\"" + endPadAudio + "\"";
                    ret += mute ? " -fflags +shortest -max_interleave_delta 0" : " -shortest";
                }

                return ret;
            }

            bool GetUseFilterComplex()
            {
                // A graph is built for more than one input, for slow motion, for music that
                // replaces muted audio, or for a trimmed first input; a single untouched clip goes
                // through the mapping alone.
                if (inputs.Count > 1)
                    return true;
                if (args.Slow)
                    return true;
                if (mute && args.Music)
                    return true;
                if (inputs.First().Trim != FfmpegInputFile.TrimStyle.None)
                    return true;
                return false;
            }
        }
    }
}
