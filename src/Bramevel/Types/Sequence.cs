/*
 * Keeps an ordered list of clip items whose encoded output is the .mkv file at Uri. Any change to
 * the list, to an item's args or to its trim set clears Encoded and re-estimates Duration.
 * Processing, editing and playback are only requested through subjects, for other code to carry
 * out. Items added through Add, or later through AddHandlersToAllItems, get per-item subscriptions
 * that are released when the item is removed.
 */
using System;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Runtime.Serialization;
using System.Windows.Forms;
using MoreLinq;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using QuaroNix;

namespace Bramevel.Types
{
    public class Sequence : ReactiveObject
    {
        [DataMember]                   public Guid   Id     { get; set; } = Guid.NewGuid();
        [DataMember][Reactive]         public string Name   { get; set; }
        [DataMember][Reactive]         public bool   Saved  { get; set; }
        [DataMember][Reactive]         public bool   Encoded { get; set; }
        /// <summary>
        /// Serialized as a field; its Changed stream drives the encode reset and renumbering in the
        /// constructor.
        /// </summary>
        [DataMember]                   public RxList<SequenceItem> Items = new RxList<SequenceItem>();
        [DataMember]                   public DateTime Created           = DateTime.Now;
                    /// <summary>
                    /// Only PlaylistId is marked for serialization; the playlist object itself is
                    /// not.
                    /// </summary>
                    [Reactive]         public PlaylistOutput    Playlist    { get; set; }
        [DataMember][Reactive]         public Guid              PlaylistId  { get; set; }
        public bool ReadyToEncode => Items.Any() && !Encoded;

        [DataMember][Reactive]         public bool   Editing { get; set; }
        [DataMember][Reactive]         public TimeSpan Duration { get; set; }

        [DataMember] public string    FileName { get; set; }
        /// <summary>
        /// The name is built on first read from Created in the shared date format plus the first
        /// six characters of Id, then kept in FileName and serialized, so the path stays the same
        /// afterwards.
        /// </summary>
        public Uri                    Uri      => new Uri(Application.StartupPath + "/sequences/" + (FileName ??= Created.ToString(GlobalStatic.FILE_NAME_DATE_FORMAT) + Id.ToString().Substring(0, 6) + ".mkv"));
        public string                 Path     => Uri.LocalPath;

        [Reactive] public bool        Processing                { get; set; }
        /// <summary>
        /// 2 while processing, 1 with items still to encode, else 0; e.g. three unencoded items,
        /// not processing, give 1.
        /// </summary>
        public           int          EncodeStatus              => Processing ? 2 : Items.Any() && !Encoded ? 1 : 0;
        public readonly Subject<Unit> ProcessingRequested       = new Subject<Unit>();
        public readonly Subject<PlaylistOutput> EditRequested   = new Subject<PlaylistOutput>();
        public readonly Subject<Unit> PlaybackRequested         = new Subject<Unit>();
        public readonly Subject<Unit> PlaybackPreviewShown      = new Subject<Unit>();
        public readonly Subject<Unit> PlaybackPreviewHidden     = new Subject<Unit>();

        public IObservable<SequenceItem>              ItemAdded           => Items.Added;
        public IObservable<SequenceItem>              ItemRemoved         => Items.Removed;
        public IObservable<(SequenceItem item, int index)> ItemMoved      => Items.OrderChanged;
        /// <summary>
        /// Fires on any change that leaves the list empty.
        /// </summary>
        public IObservable<Unit>                      Cleared             => Items.Changed.Where(_ => !Items.Any());
        /// <summary>
        /// True while processing; also raised on every change of the items, which can change
        /// whether there is anything to encode.
        /// </summary>
        public IObservable<bool>                      EncodeStatusUpdated => this.WhenAnyValue(x => x.Processing, x => x.Encoded, (processing, _) => processing)
                                                                                 .Merge(Items.Changed.Select(_ => Processing));
        public IObservable<int>                       ItemCountUpdated    => Items.Changed.Select(_ => Items.Count);
        /// <summary>
        /// Also re-emits the current duration whenever Encoded changes.
        /// </summary>
        public IObservable<TimeSpan>                  DurationUpdated     => this.WhenAnyValue(x => x.Duration, x => x.Encoded, (duration, _) => duration);
        /// <summary>
        /// True then false when Saved is set: the save itself is written by Saved's subscribers,
        /// so a saved sequence stays editable.
        /// </summary>
        public IObservable<bool>                      Saving              => this.WhenAnyValue(x => x.Saved).Where(x => x).SelectMany(_ => new[] { true, false });

        public Sequence()
        {
            // Every list change marks the sequence unencoded, re-estimates the duration and
            // renumbers each Index; IndexOf gives the first position, so an item listed twice gets
            // the same Index both times.
            Items.Changed.Subscribe(_ =>
            {
                Encoded = false;
                Duration = EstimateDuration();
                Items.ForEach(x => x.Index = Items.IndexOf(x));
            });
        }

        public TimeSpan EstimateDuration()
        {
            // Items without a clip add nothing: items of 10 s and 5 s plus one clipless item give
            // 15 s.
            return Items.ToList().Where(x => x.Clip != null).Aggregate(TimeSpan.Zero, (total, item) => total.Add(item.Duration));
        }

        public void Add(SequenceItem item)
        {
            // While processing, the list can't change through Add, Remove or Clear.
            if (Processing) return;
            Items.Add(item);
            item.Index = Items.IndexOf(item);
            AddHandlers(item);
        }

        public void Remove(SequenceItem item)
        {
            if (Processing) return;
            Items.Remove(item);
        }

        public void Clear()
        {
            if (Processing) return;
            // Iterates a copy, so removing from Items doesn't disturb the loop; each removal goes
            // through Remove.
            Items.ToList().ForEach(Remove);
        }

        public void Process() => ProcessingRequested.OnNext(Unit.Default);
        public void ShowPlaybackPreview() => PlaybackPreviewShown.OnNext(Unit.Default);
        public void HidePlaybackPreview() => PlaybackPreviewHidden.OnNext(Unit.Default);

        /// <summary>
        /// Rebinds each item to the clip with its ClipId and drops items whose clip is gone; it
        /// calls Items.Remove directly, so it runs even while processing.
        /// </summary>
        public void ValidateClips(ClipList clips)
        {
            Items.ToList().ForEach(item =>
            {
                var clip = clips.FirstOrDefault(x => x.Id == item.ClipId);
                if (clip != null)
                    item.SetClip(clip);
                else
                    Items.Remove(item);
            });
        }

        /// <summary>
        /// For items put in the list without Add, which have no handlers yet.
        /// </summary>
        public void AddHandlersToAllItems() => Items.ForEach(AddHandlers);

        private void AddHandlers(SequenceItem item)
        {
            // Any of the item's args (slow, mute, audio track, crossfade) changes the encode.
            var argsSubscription    = item.Args.Changed                                  .Subscribe(_ => { Encoded = false; Duration = EstimateDuration(); });
            var trimSetSubscription = item.ObservableForProperty(x => x.SelectedTrimSet) .Subscribe(_ => { Encoded = false; Duration = EstimateDuration(); });

            // Drops both subscriptions, and this one, when this item leaves the list.
            Items.Removed.Where(x => x == item).Take(1).Subscribe(_ => { argsSubscription.Dispose(); trimSetSubscription.Dispose(); });
        }
    }
}
