/*
 * Ties a clip to a sequence with its own copy of output settings and a chosen trim set; the
 * duration shown depends on both.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using QuaroNix;

namespace Bramevel.Types
{
    public class SequenceItem : ReactiveObject
    {
        [DataMember]
        public readonly Guid Id = Guid.NewGuid();

        private int _index;

        public SequenceItem()
        {
        }

        /// <summary>
        /// A null clip leaves Clip and ClipId unset, and the first trim set is chosen only if some
        /// trim set actually has a trim.
        /// </summary>
        public SequenceItem(Clip clip, OutputArgs args)
        {
            if (clip != null)
                SetClip(clip);

            // Default new sequence items to the first trim set if one exists
            if (clip != null && clip.TrimSets.Any(set => set.HasTrim()))
                SelectedTrimSet = 0;

            // Copies the output args without reference
            Args = new OutputArgs
            {
                Slow = args.Slow,
                SlowSpeed = args.SlowSpeed,
                Mute = args.Mute,
                AudioTrack = args.AudioTrack,
                Crossfade = args.Crossfade,
                CrossfadeDuration = args.CrossfadeDuration
            };
        }

        public Clip Clip { get; private set; }

        public string DisplayName => Clip.CustomName;

        [Reactive]
        public int Index
        {
            get => _index;
            set => this.RaiseAndSetIfChanged(ref _index, value);
        }

        [DataMember]
        public Guid ClipId { get; set; }

        [DataMember]
        public OutputArgs Args { get; set; }

        public RxList<TrimSet> TrimSets => Clip.TrimSets;

        private int? _selectedTrimSet;

        [DataMember]
        [Reactive]
        public int? SelectedTrimSet
        {
            get => _selectedTrimSet;
            set => this.RaiseAndSetIfChanged(ref _selectedTrimSet, value);
        }

        private TimeSpan? SelectedInPoint => Clip.GetTrimSet(SelectedTrimSet)?.InPoint;

        private TimeSpan? SelectedOutPoint => Clip.GetTrimSet(SelectedTrimSet)?.OutPoint;

        public void SetClip(Clip clip)
        {
            if (clip == null) return;
            Clip = clip;
            ClipId = Clip.Id;
        }

        public void SetNextTrimSet()
        {
            // Moves to the next trim set; when the clip has no set at the next index, it wraps to
            // 0.
            SelectedTrimSet = Clip.GetTrimSet(SelectedTrimSet + 1) == null ? 0 : SelectedTrimSet + 1;
        }

        public TimeSpan Duration
        {
            get
            {
                var duration = Clip.GetDuration(SelectedTrimSet) ?? TimeSpan.Zero;
                // Slow playback stretches the duration: with a speed of 0.5, 10 seconds becomes
                // 20.
                if (Args.Slow) duration = TimeSpan.FromTicks((long) (duration.Ticks / Args.SlowSpeedAsDouble()));

                return duration;
            }
        }
    }
}
