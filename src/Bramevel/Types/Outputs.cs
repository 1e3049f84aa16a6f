/*
 * Models the outputs that clips are queued to and turns their sequences into encoded files.
 * OutputBase holds a Sequence and per-output args, and exposes subjects for processing, playback,
 * settings and new-sequence requests. ReplayOutput keeps a single clip and asks for processing at
 * once, while PlaylistOutput accumulates clips and can swap in a stored sequence. OutputProcessor
 * encodes a sequence's items through FFmpeg, accepting one request at a time via ProcessorReady.
 * OutputList numbers its outputs from 1, tracks the active one and steps through them with
 * wrap-around.
 */
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using QuaroNix;
using DraneNex;

namespace Bramevel.Types
{
    public class OutputProcessor: ReactiveObject
    {
        public OutputProcessor(EncoderArgs encoderArgs)
        {
            _encoderArgs = encoderArgs;
        }

        /// <summary>
        /// False until Enable is called; Process refuses work while it is false and sets it false
        /// for the length of an encode, so an overlapping call returns false at once.
        /// </summary>
        [Reactive]
        public bool ProcessorReady { get; private set; }

        private readonly EncoderArgs _encoderArgs;

        public async Task<bool> Process(Sequence sequence, bool runSynchronously = false)
        {
            if (!ProcessorReady)
                return false;

            // An empty sequence is rejected before any flag changes.
            if (!sequence.Items.Any())
                return false;

            // Switch to false and back to true after processing
            ProcessorReady = false;

            sequence.Processing = true;

            // Each item becomes an encoder input carrying its clip's path and duration, the in and
            // out points of the item's selected trim set (null when GetTrimSet returns none), and
            // the item's slow, mute, audio-track and crossfade args.
            List<InputFile> inputFiles = sequence.Items.Select(x => new InputFile()
            {
                Path = x.Clip.FullPath,
                Duration = x.Clip.Duration,
                InPoint = x.Clip.GetTrimSet(x.SelectedTrimSet)?.InPoint,
                OutPoint = x.Clip.GetTrimSet(x.SelectedTrimSet)?.OutPoint,
                Slow = x.Args.Slow,
                SlowSpeed = x.Args.SlowSpeed,
                Mute = x.Args.Mute,
                AudioTrack = x.Args.AudioTrack,
                Crossfade = x.Args.Crossfade,
                CrossfadeDuration = x.Args.CrossfadeDuration,
                IsVideo = true
            }).ToList();

            inputFiles.ForEach(x => x.Parent = inputFiles);
            
            // Store file path in 'sequences' subdirectory relative to application path
            string destinationFile = sequence.FileName ??= sequence.Created.ToString(GlobalStatic.FILE_NAME_DATE_FORMAT) + sequence.Id.ToString().Substring(0, 6) + ".mkv";

            // The file name is assigned only when unset, so re-encoding a sequence writes to the
            // same file under "sequences/". The playlist's args bring its mute and music settings;
            // a sequence without a playlist (the replay's) gets defaults. On failure both flags
            // are restored so later requests are accepted.
            if (!await Methods.FFmpegProcessMedia(inputFiles, sequence.Playlist?.Args ?? new OutputArgs(), _encoderArgs, GlobalStatic.SEQUENCE_DIRECTORY + destinationFile, runSynchronously))
            {
                sequence.Processing = false;
                ProcessorReady = true;
                return false;
            }

            var duration = FfmpegMethods.GetDuration(sequence.Path);

            // On success the sequence is marked encoded, given the duration read back from its
            // Path, and released along with the processor.
            sequence.Encoded = true;
            sequence.Duration = duration;
            sequence.Processing = false;

            ProcessorReady = true;

            return true;
        }

        public void Enable()
        {
            ProcessorReady = true;
        }
    }
    public class ReplayOutput: OutputBase
    {
        public override string DisplayName => Name??"Replay";

        /// <summary>
        /// Index 2 gives output/replay2.mkv.
        /// </summary>
        public override string Path => $"output/replay{Index}.mkv";
        public ReplayOutput(int index)
        {
            Index = index;
        }

        /// <summary>
        /// A replay holds one clip: any queued items are cleared, the new clip is added with this
        /// output's current Args, and processing is requested straight away. A null clip changes
        /// nothing.
        /// </summary>
        override public void QueueClip(Clip clip)
        {
            if (clip == null)
                return;

            if (Sequence.Items.Any())
            {
                Sequence.Clear();
            }
            
            Sequence.Add(new SequenceItem(clip, Args));

            ProcessQueue();
        }

        /// <summary>
        /// Does nothing; a replay's clip is only replaced by the next QueueClip.
        /// </summary>
        public override void DequeueClip(Clip clip) { }
    }

    public class PlaylistOutput: OutputBase
    {
        public override string DisplayName => Name ?? "Playlist " + Index;

        public override string Path => $"output/playlist{Index}.mkv";

        [DataMember]
        [Reactive]
        public Guid ActiveSequenceId { get; set; }

        public PlaylistOutput(int index)
        {
            Index = index;
        }

        /// <summary>
        /// Appends with this output's Args but, unlike ReplayOutput, requests no processing.
        /// </summary>
        public override void QueueClip(Clip clip)
        {
            if (clip == null)
                return;

            Sequence.Add(new SequenceItem(clip,Args));
        }

        public override void DequeueClip(Clip clip)
        {
            // ToList takes a snapshot first, since Remove changes Items while it would be
            // enumerated; every item holding the clip is removed, not just the first.
            Sequence.Items.Where(x => x.Clip == clip).ToList().ForEach(Sequence.Remove);
        }
        
        public void QueueClips(List<Clip> clips)
        {
            clips.ForEach(QueueClip);
        }

        /// <summary>
        /// Ignores null and the sequence already loaded. The outgoing sequence leaves editing mode,
        /// and the new one is linked back to this playlist by reference and Id, enters editing mode
        /// and is announced on SequenceLoaded.
        /// </summary>
        public void LoadSequence(Sequence sequence)
        {
            if (sequence == null || sequence == Sequence)
                return;

            Sequence.Editing = false;
            Sequence = sequence;
            ActiveSequenceId = Sequence.Id;

            Sequence.Playlist = this;
            Sequence.PlaylistId = Id;

            Sequence.Editing = true;

            SequenceLoaded.OnNext(Sequence);
        }
    }
    public abstract class OutputBase: ReactiveObject, IOutput
    {
        /// <summary>
        /// A plain field, so replacing it raises no change notification. Each output starts with an
        /// empty sequence to queue into; a playlist replaces it through LoadSequence.
        /// </summary>
        public Sequence Sequence = new();

        public readonly Subject<Unit> ProcessingRequested = new();
        public readonly Subject<Unit> PlaybackRequested = new();
        public readonly Subject<Unit> SettingsFormRequested = new();
        public readonly Subject<Sequence> SequenceLoaded = new();

        public readonly Subject<Unit> NewSequenceRequested = new();

        public abstract string DisplayName { get; }

        public abstract string Path { get; }

        [DataMember]
        public Guid Id { get; set; } = Guid.NewGuid();

        [DataMember]
        [Reactive]
        public int Index { get; set; }

        [DataMember]
        [Reactive]
        public string Name { get; set; }

        [DataMember]
        [Reactive]
        public OutputArgs Args { get; set; } = new();

        [DataMember]
        [Reactive]
        public string PlaybackScene { get; set; }

        [DataMember]
        [Reactive]
        public bool AutomaticPlayback { get; set; }

        [Reactive]
        public OutputFile OutputFile { get; set; }

        /// <summary>
        /// Only emits a request; this class does no encoding itself.
        /// </summary>
        public void ProcessQueue()
        {
            ProcessingRequested.OnNext(new Unit());
        }

        /// <summary>
        /// Playback is requested only once an OutputFile exists.
        /// </summary>
        public void Play()
        {
            if (OutputFile == null)
                return;

            PlaybackRequested.OnNext(new Unit());
        }

        public void Clear()
        {
            Sequence.Clear();
        }

        public void RequestNewSequence()
        {
            NewSequenceRequested.OnNext(new Unit());
        }

        public abstract void QueueClip(Clip clip);
        public abstract void DequeueClip(Clip clip);
    }

    public class OutputList<TOutput> : RxList<TOutput> where TOutput: class, IOutput
    {
        public TOutput ActiveOutput { get; private set; }

        public Subject<TOutput> ActiveChanged = new Subject<TOutput>();

        /// <summary>
        /// Outputs are renumbered 1, 2, 3 in list order, an AudioTrack of 0 becomes 1, and an
        /// unnamed output is named after its index, so the second becomes "Playlist 2".
        /// </summary>
        public OutputList([Optional] IEnumerable<TOutput> collection):base(collection)
        {
            var index = 1;
            foreach (var output in this)
            {
                output.Index = index++;

                if (output.Args.AudioTrack == 0)
                    output.Args.AudioTrack = 1;

                if (output.Name == null)
                    output.Name = "Playlist " + output.Index;
            }
        }

        public TOutput GetOutput(Guid outputId)
        {
            return this.FirstOrDefault(output => output.Id == outputId);
        }

        /// <summary>
        /// 0 selects the active output; other values are 1-based positions, and anything out of
        /// range gives null.
        /// </summary>
        public TOutput GetOutput(int i)
        {
            if (i == 0)
            {
                return ActiveOutput;
            }

            return this.ElementAtOrDefault(i - 1);
        }

        /// <summary>
        /// A null output leaves the active one unchanged and raises nothing, so SetActive(int) with
        /// an index past the end has no effect.
        /// </summary>
        public void SetActive(TOutput output)
        {
            if (output == null)
                return;

            ActiveOutput = output;
            ActiveChanged.OnNext(output);
        }

        public void SetActive(int i)
        {
            SetActive(GetOutput(i));
        }

        /// <summary>
        /// Gets the output based on the given index, and inches forward by +1 if the new index isn't out of range.
        /// Example ["A","B","C"]: Provide index 2 to get "C" (and therefore [A]ctive), then check "C"'s index, which is 3 in this case.
        /// Supply that 3 to this method for GetNextOutput to yield "A".
        /// </summary>
        /// <param name="outputIndex"></param>
        /// <returns></returns>
        public TOutput GetNextOutput(int outputIndex)
        {
            // outputIndex is the 1-based Index, which is also the 0-based position of the next
            // output; with 3 outputs, Index 2 gives this[2] and Index 3 wraps to the first.
            if (outputIndex < Count)
            {
                return this[outputIndex];
            }

            return this.First();
        }

        public TOutput GetPreviousOutput(int outputIndex)
        {
            // The output before Index k sits at position k - 2; Index 1, or anything below 2,
            // wraps to the last output.
            if (outputIndex -1 > 0)
            {
                return this[outputIndex - 2];
            }

            return this.Last();
        }

        /// <summary>
        /// Needs an active output; stepping uses its Index, so it relies on Index matching list
        /// position as the constructor sets it.
        /// </summary>
        public void SetNextActive()
        {
            SetActive(GetNextOutput(ActiveOutput.Index));
        }

        public void SetPreviousActive()
        {
            SetActive(GetPreviousOutput(ActiveOutput.Index));
        }
    }

    public class OutputFile
    {
        /// <summary>
        /// Read once at construction; later changes to the file are not reflected.
        /// </summary>
        public readonly TimeSpan Duration;

        public readonly string Path;

        public OutputFile(string path)
        {
            Path = path;
            Duration = FfmpegMethods.GetDuration(Path);
        }
    }
}
