/*
 * Builds ffmpeg command lines that trim, join, crossfade and slow clips, drop or select audio
 * tracks, mix in or replace audio, and make thumbnails, then runs each one through FfmpegRun,
 * which waits for ffmpeg to exit. Intermediate results go to clips/_working with fixed names,
 * resolved from the working directory. ClipConcatenate calls ClipTrim for each clip with an in or
 * out point and lists the trimmed copy instead of the source. GetDuration starts its own ffmpeg
 * process and reads the length from what ffmpeg writes to stderr.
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
    public static partial class FfmpegMethods
    {
        public static void ClipTrim(Clip clip)
        {
            // A missing in point starts at zero, and a missing out point runs to the clip's end;
            // for example, in 00:00:05 with no out point on a 20 s clip gives -t 00:00:15.
            TimeSpan? duration = (clip.OutPoint ?? clip.Duration) - (clip.InPoint ?? TimeSpan.Zero);
            var input = GlobalStatic.CLIP_DIRECTORY + clip.FileName;

            // -ss before -i seeks the input, and -c copy cuts without re-encoding; the trimmed_
            // prefix is the name ClipConcatenate lists.
            FfmpegRun($"-ss {clip.InPoint ?? TimeSpan.Zero} -i \"{input}\" -t {duration} -c copy -avoid_negative_ts 1 -y \"clips\\_working\\trimmed_{clip.FileName}\"");
        }

        public static void ClipConcatenate(BindingList<Clip> clips)
        {
            string fileList = "";
            foreach (var clip in clips)
            {
                // Clips with neither point are listed as they are; any other clip is trimmed
                // first.
                if (clip.InPoint == null && clip.OutPoint == null)
                {
                    fileList += $"file 'clips/{clip.FileName}'" + Environment.NewLine;
                }
                else
                {
                    // trim the clip
                    ClipTrim(clip);
                    fileList += $"file 'clips/_working/trimmed_{clip.FileName}'" + Environment.NewLine;
                }
            }
            // The list is written for the ffmpeg concat demuxer; -safe 0 lets it accept the listed
            // paths, and the list file is deleted once ffmpeg exits.
            File.WriteAllText(@"clips/_concat.txt", fileList);
            FfmpegRun(@"-f concat -safe 0 -i ""clips\_concat.txt"" -c copy -y ""clips\_working\concat.mkv""");
            File.Delete("clips/_concat.txt");
        }

        public static void ClipCrossfade(BindingList<Clip> clips)
        {
            var inputs = "";
            var xfade = "";
            var afade = "";
            TimeSpan offset = new();
            int n = 0;
            // Holds six names and n indexes it once for each transition, so the chain covers at
            // most seven clips.
            string[] transitions = { "wipeleft", "wipeup", "radial", "fadewhite", "fadeblack", "pixelize" };

            foreach (var clip in clips)
            {
                inputs = inputs + $" -i \"clips/{clip.FileName}\"";
                // Every clip adds an input, but the last one starts no transition, so the loop
                // stops after adding it.
                if (n >= clips.Count - 1)
                    break;
                if (n == 0)
                {
                    xfade += "[0][1]"; afade += "[0:a][1:a]";
                }
                else
                {
                    // Each later transition takes the previous result, labelled f{n} for video and
                    // a{n} for audio, together with the next input.
                    xfade += $"[f{n}];[f{n}][{n + 1}]";
                    afade += $"[a{n}];[a{n}][{n + 1}:a]";
                }
                // Each offset is the running total of clip lengths minus 0.6 s for each overlap.
                // For three 10 s clips, the offsets are 9.40 and 18.80, and the video graph reads
                // [0][1]xfade=…offset=9.40[f1];[f1][2]xfade=…offset=18.80.
                offset = offset + (clip.Duration - TimeSpan.FromMilliseconds(600));
                xfade += $"xfade=transition={transitions[n]}:duration=0.6:offset={offset.TotalSeconds.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)}";
                afade += "acrossfade=d=0.6";
                n++;
            }

            // The audio chain ends in the [audio] label that -map selects. The output goes to
            // crossfade.mkv in the working directory and always uses the h264_nvenc encoder.
            FfmpegRun(inputs + " -c:v h264_nvenc -cq:v 19 -maxrate:v 10000k -filter_complex \"" + xfade + ";" + afade + $"[audio]\" -map \"[audio]\" -y \"crossfade.mkv\"");
        }

        public static void ClipSlow(string inputPath, string slowPercent, bool nvencEnabled)
        {
            // Turns a speed label into a setpts factor; "50%" becomes 2.0, which doubles each
            // timestamp and so plays at half speed. Any other string is passed through as the
            // factor.
            switch (slowPercent)
            {
                case "25%":
                    slowPercent = "4.0";
                    break;
                case "33%":
                    slowPercent = "3.0";
                    break;
                case "50%":
                    slowPercent = "2.0";
                    break;
                case "62%":
                    slowPercent = "1.6";
                    break;
            }
            // -an drops the audio, since only the video timestamps are stretched.
            FfmpegRun($"-i \"{inputPath}\" " + (nvencEnabled ? "-c:v h264_nvenc -cq:v 19 -maxrate:v 10000k" : "") + $" -filter:v \"setpts={slowPercent}*PTS\" -an -y \"clips\\_working\\slow.mkv\"");
        }

        public static void ClipMute(string inputPath, string outputPath)
        {
            FfmpegRun($"-i \"{inputPath}\" -c copy -an -y " + outputPath);
        }

        public static void ClipSelectAudioTrack(string inputPath, string outputPath, int trackId)
        {
            // trackId is 1-based and ffmpeg's audio index is 0-based, so track 2 maps 0:a:1; the
            // trailing ? lets the map match nothing without failing.
            FfmpegRun($"-i \"{inputPath}\" -c copy -map 0:v -map 0:a:{trackId - 1}? -y {outputPath}");
        }

        public static void ClipMixAudio(string inputPath, string audioPath)
        {
            // Video is copied, the two audio inputs are mixed, and -shortest ends the output with
            // the shorter input.
            FfmpegRun("-i \"" + inputPath + "\" -i \"" + audioPath + "\" -c:v copy -filter_complex amix=inputs=2 -shortest -y \"clips\\_working\\mix.mkv\"");
        }

        public static void ClipReplaceAudio(string inputPath, string outputPath, string audioPath)
        {
            // Takes the first video stream from the clip and the first audio stream from the
            // second file.
            FfmpegRun("-i \"" + inputPath + "\" -i \"" + audioPath + "\" -c copy -map 0:v:0 -map 1:a:0 -shortest -y " + outputPath);
        }

        public static void CheckExistingThumbnails(ClipList clips)
        {
            foreach (var clip in clips)
            {
                // Checks for the same name GenerateThumbnail writes: "a.mkv" maps to
                // clips/thumbnails/a.png.
                if (!File.Exists(GlobalStatic.THUMBNAIL_DIRECTORY + Path.GetFileNameWithoutExtension(clip.FileName) + ".png"))
                    GenerateThumbnail(clip.FullPath);
            }
        }

        public static void GenerateThumbnail(string inputPath)
        {
            string outputPath = GlobalStatic.THUMBNAIL_DIRECTORY + Path.GetFileNameWithoutExtension(inputPath);
            // Saves the first frame, scaled to 640x360.
            FfmpegRun("-i " + '\"' + inputPath + '\"' + " -vframes 1 -s 640x360 " + '\"' + outputPath + ".png" + '\"');
        }

        public static Image GetThumbnailAsImage(string inputPath)
        {
            // A missing file returns a 640x360 white image, made by stretching a 1x1 white bitmap.
            if (!File.Exists(inputPath))
            {
                Bitmap blank = new(1, 1);
                blank.SetPixel(0, 0, Color.White);
                return new Bitmap(blank, 640, 360);
            }

            string outputPath = "output/preview.png";
            FfmpegRun("-i " + '\"' + inputPath + '\"' + " -vframes 1 -s 640x360 " + outputPath);

            Image img;
            // A Bitmap loaded from a file keeps that file locked, so it is copied and disposed
            // before File.Delete runs.
            using (Bitmap bmpTemp = new Bitmap(outputPath))
            {
                img = new Bitmap(bmpTemp);
            }

            File.Delete(outputPath);
            return img;
        }

        public static TimeSpan GetDuration(string inputPath)
        {
            Process process = new Process()
            {
                StartInfo = new ProcessStartInfo()
                {
                    FileName = DraneNex.Methods.ffmpegPath,
                    WindowStyle = ProcessWindowStyle.Hidden,
                    Arguments = "-i " + '\"' + inputPath + '\"',
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                    CreateNoWindow = true
                }
            };
            process.Start();
            var output = process.StandardError.ReadToEnd();
            process.WaitForExit();
            // ffmpeg given only an input prints a line such as "Duration: 00:01:23.45"; the 11
            // characters after the label parse as 1 min 23.45 s, and a failed parse leaves
            // TimeSpan.Zero.
            TimeSpan.TryParse(output.Substring("Duration: ".Length + output.IndexOf("Duration: "), 11), out var duration);

            return duration;
        }

        static void FfmpegRun(string arg)
        {
            bool checkForErrors = false;

            Process process = new()
            {
                StartInfo = new ProcessStartInfo()
                {
                    FileName = DraneNex.Methods.ffmpegPath,
                    WindowStyle = ProcessWindowStyle.Hidden,
                    Arguments = arg,
                    UseShellExecute = false,
                    RedirectStandardOutput = checkForErrors,
                    RedirectStandardError = true,
                    CreateNoWindow = true
                }
            };
            process.Start();

            // FFMpeg outputs most logs to Error stream, must be read in separate thread
            var error = new List<string>();
            // The handler is attached before BeginErrorReadLine so that no line is missed.
            // Draining stderr as ffmpeg writes stops a full pipe from stalling it before
            // WaitForExit returns.
            process.ErrorDataReceived += (sender, e) =>
            {
                // A null line marks the end of the stream.
                if (e.Data != null)
                {
                    error.Add(e.Data);
                }
            };

            process.BeginErrorReadLine();
            process.WaitForExit();

            if (checkForErrors)
            {
                string output = process.StandardError.ReadToEnd();
                File.WriteAllText("error.txt", output);
            }
        }
    }
}
