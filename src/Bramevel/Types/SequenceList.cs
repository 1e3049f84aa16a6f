using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JetBrains.Annotations;
using MoreLinq.Extensions;
using Newtonsoft.Json;
using QuaroNix;

namespace Bramevel.Types
{
    /// <summary>
    /// All sequences, saved together in one JSON file under the working directory.
    /// </summary>
    public class SequenceList : RxList<Sequence>
    {
        private const string filePath = GlobalStatic.SEQUENCE_DIRECTORY + "sequences.json";

        public SequenceList() : base(null)
        {
        }

        [PublicAPI]
        public Sequence CreateSequence()
        {
            // Numbered from Count, so after a removal a name can repeat. For example, three
            // sequences minus one gives "Sequence 3" again.
            var sequence = new Sequence
            {
                Name = "Sequence " + (Count + 1)
            };

            Add(sequence);
            return sequence;
        }

        public Sequence GetSequence(Guid id)
        {
            // An unknown id never returns null. It creates and adds a new sequence instead.
            return this.ToList().FirstOrDefault(x => x.Id == id) ?? CreateSequence();
        }

        private void ValidateClips(ClipList clips)
        {
            this.ForEach(x => x.ValidateClips(clips));
        }

        private void PruneOldSequences(IReadOnlyCollection<PlaylistOutput> playlists)
        {
            // ToList materialises the matches first, so Remove does not change the list while it
            // is being enumerated.
            this.Where(x => !x.Saved)
                .Where(x => !playlists.Any(p => p.ActiveSequenceId == x.Id))
                .ToList()
                .ForEach(x => Remove(x));
        }

        private void DeleteOldEncodedSequences()
        {
            // Runs after pruning, so files of pruned sequences are deleted too. It throws if the
            // sequences folder does not exist.
            Directory.GetFiles(GlobalStatic.SEQUENCE_DIRECTORY, "*.mkv") // All files (limited to *.mkv)
                .Select(Path.GetFileName)                        // Get file name
                .Where(x => !this.Any(seq => seq.FileName == x)) // Exclude files that belongs to a sequence
                .Select(x => GlobalStatic.SEQUENCE_DIRECTORY + x) // The path is only the filename, so we add the directory
                .ForEach(File.Delete);                           // Delete all remaining files
        }

        private void CheckThatSequenceFileExists()
        {
            // Set the sequences that ARE marked as encoded, but is missing an encoded file, to not encoded
            this.Where(x => x.Encoded)
                .Where(x => !File.Exists(x.Path))
                .ForEach(x => x.Encoded = false);
        }

        public void TryLoadFromDisk(
            ClipList clips,
            OutputList<PlaylistOutput> playlists)
        {
            if (!File.Exists(filePath))
                return;

            var loaded = JsonConvert.DeserializeObject<SequenceList>(File.ReadAllText(filePath));
            if (loaded == null)
                return;

            // To make sure that the count remains correct we add all the sequences back to recalculate
            loaded.PruneOldSequences(playlists);
            loaded.DeleteOldEncodedSequences();
            loaded.CheckThatSequenceFileExists();
            // The loaded items go through this list's Add, not the deserialized copy.
            loaded.ForEach(Add);

            this.ForEach(x =>
            {
                var _ = x.Uri; // This seems to be necessary for encoded sequences to be deletable after loading them
            });

            ValidateClips(clips);
            this.ForEach(x =>
                x.Playlist = playlists.FirstOrDefault(p => p.Id == x.PlaylistId) ?? playlists.First()
            );

            // Handlers are attached last, after clips are validated and playlists assigned.
            this.ForEach(x => { x.AddHandlersToAllItems(); });
        }

        public void WriteToDisk()
        {
            // Save the sequences
            var settings = new JsonSerializerSettings
            {
                Formatting = Formatting.Indented,
                NullValueHandling = NullValueHandling.Ignore
            };
            // Replaces the whole file. The sequences folder must already exist.
            File.WriteAllText(filePath, JsonConvert.SerializeObject(this, settings));
        }
    }
}
