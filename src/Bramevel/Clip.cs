/*
 * Holds one recorded clip's saved metadata and view state: where its file lives, its category and
 * tag, and a list of trim sets that mark in and out points. Category and tag objects sit beside
 * the Guid ids that get serialized, so the Category setter, SetTag and ClearTag keep both in step.
 * Durations come from GetDuration, which turns a chosen trim set into a length. GetTrimSet and
 * GetOrCreateTrimSet look up sets by index. The ShouldSerialize methods leave out a non-external
 * path and an empty tag id.
 */
using Bramevel.Types;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using QuaroNix;
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace Bramevel
{
    public class Clip : ReactiveObject
    {
        private DateTime? _date;
        private string _fullPath;
        private Category _category;

        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public int Index { get; set; }

        [DataMember]
        public DateTime Date
        {
            // The first read with no stored date fixes it to the current time, so later reads
            // return that same moment.
            get => _date ?? (_date = DateTime.Now).Value;
            set => _date = value;
        }

        [DataMember]
        public string FileName { get; set; }

        [DataMember]
        public string FullPath
        {
            // Internal clips are always found under the clips folder beside the executable, so the
            // stored path is used only for other locations.
            get => this.FileLocation == FileLocation.Internal ?
                Application.StartupPath + "/clips/" + this.FileName : _fullPath;
            set => _fullPath = value;
        }

        [DataMember]
        [Reactive]
        public FileLocation FileLocation { get; set; }

        [DataMember]
        [Reactive]
        public string CustomName { get; set; }

        [DataMember]
        public Guid CategoryId { get; set; }

        public Category Category
        {
            get => _category;
            set
            {
                _category = value;

                // Setting null clears the object but leaves the old CategoryId in place.
                if (_category is not null)
                    CategoryId = Category.Id;
            }
        }

        [Reactive]
        public Category PreviousCategory { get; private set; }

        [DataMember]
        public Guid TagId { get; set; }

        [Reactive]
        public Tag Tag { get; set; }

        [DataMember]
        public TimeSpan Duration { get; set; }

        [DataMember]
        [Reactive]
        public TimeSpan? InPoint { get; set; }

        [DataMember]
        [Reactive]
        public TimeSpan? OutPoint { get; set; }

        [DataMember]
        [Reactive]
        public RxList<TrimSet> TrimSets { get; set; } = new();

        [DataMember]
        [Reactive]
        public int ActiveTrimSet { get; set; }

        /// <summary>
        /// True when any trim set, not just the active one, has an in or out point.
        /// </summary>
        public bool IsCut =>
            TrimSets.Any(t => t.InPoint.HasValue || t.OutPoint.HasValue);

        /// <summary>
        /// The length of the active trim set. For a 60 s clip with in 10 s and out 50 s, this gives
        /// 40 s; unset points trim nothing, and no trim set gives the full duration.
        /// </summary>
        public TimeSpan CutDuration => GetDuration(ActiveTrimSet).Value;

        public Image Thumbnail { get; private set; }

        public void ChangeCategory(Category category)
        {
            // A change to the category the clip already has changes nothing, so PreviousCategory
            // keeps the category the clip last left.
            if (category == Category)
                return;

            var previousCategory = this.Category;
            Category = category;
            PreviousCategory = previousCategory;
        }

        public void SetTag(Tag tag)
        {
            if (tag is not null)
            {
                Tag = tag;
                TagId = Tag.Id;
            }
        }

        public void ClearTag()
        {
            Tag = null;
            TagId = Guid.Empty;
        }

        public void LoadThumbnail()
        {
            // The thumbnail shares the clip file's name with a png extension; the loaded image is
            // scaled to 128 by 72 and the source bitmap is disposed, so only the scaled copy is
            // kept.
            using (var img = new Bitmap(GlobalStatic.THUMBNAIL_DIRECTORY + Path.GetFileNameWithoutExtension(FileName) + ".png"))
            {
                Thumbnail = new Bitmap(img, new Size(128, 72));
            }
        }

        public TimeSpan? GetDuration()
        {
            return Duration;
        }

        public TimeSpan? GetDuration(int? trimSetIndex)
        {
            if (!trimSetIndex.HasValue)
                return GetDuration();

            var trimSet = GetTrimSet(trimSetIndex);

            // Time trimmed off both ends: an in point of 15 s on a 60 s clip with no out point
            // gives 15 + (60 - 60) = 15 s, leaving 45 s.
            var trimSetDuration = (trimSet?.InPoint ?? TimeSpan.Zero) +
                (Duration - (trimSet?.OutPoint ?? Duration));

            // An index past the end of the list finds no trim set and so gives the full duration.
            return trimSet is not null ?
                Duration.Subtract(trimSetDuration) : GetDuration();
        }

        public void AddTrimSet()
        {
            TrimSets.Add(new TrimSet());
        }

        public void RemoveTrimSet(int index)
        {
            TrimSets.RemoveAt(index);
        }

        public TrimSet GetTrimSet()
        {
            return GetTrimSet(ActiveTrimSet);
        }

        public TrimSet GetTrimSet(int? index)
        {
            // ElementAtOrDefault returns null for an index outside the list rather than throwing.
            return index is null ?
                null : TrimSets.ElementAtOrDefault(index.Value);
        }

        public TrimSet GetOrCreateTrimSet(int index)
        {
            const int max = 20;

            // Appends empty trim sets until the index exists, for at most 20 rounds: index 2 on an
            // empty list adds three sets and returns the third; if the index is still missing
            // after 20 rounds, the result is null.
            for (int i = 0; i < max; i++)
            {
                if (GetTrimSet(index) is null)
                    AddTrimSet();
                else
                    return GetTrimSet(index);
            }

            return null;
        }

        /// <summary>
        /// Internal clips rebuild their path from FileName, so only external ones need the path
        /// stored.
        /// </summary>
        public bool ShouldSerializeFullPath() =>
            FileLocation == FileLocation.External;

        public bool ShouldSerializeTagId() =>
            TagId != Guid.Empty;
    }
}
