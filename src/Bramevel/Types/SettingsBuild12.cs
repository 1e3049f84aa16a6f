/*
 * Plain settings records with editor flags, watcher paths, categories, outputs and encoder
 * arguments; categories and outputs are kept as lists of small flat records.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;

namespace Bramevel.Types
{
    public class SettingsBuild12
    {
        [PublicAPI]
        public bool EditorOpen { get; set; }

        [PublicAPI]
        public bool EditorAutoPlay { get; set; }

        [PublicAPI]
        public bool OutputByTab { get; set; }

        [PublicAPI] public bool LibraryPreviewEnabled { get; set; }

        [PublicAPI]
        public List<InputPath> ReplayWatcherPaths { get; set; }

        [PublicAPI]
        public List<CategoryBuild12> Categories { get; set; }

        [PublicAPI]
        public List<OutputBuild12> Outputs { get; set; }

        [PublicAPI]
        public EncoderArgs Encoder { get; set; }
    }

    /// <summary>
    /// Only an Id and a Name are kept for each category.
    /// </summary>
    public class CategoryBuild12
    {
        [PublicAPI]
        public Guid Id { get; set; }

        [PublicAPI]
        public string Name { get; set; }
    }

    /// <summary>
    /// Keeps each output's name, its arguments and a playback scene name.
    /// </summary>
    public class OutputBuild12
    {
        [PublicAPI]
        public string Name { get; set; }

        [PublicAPI]
        public OutputArgs Args { get; set; }

        [PublicAPI]
        public string PlaybackScene { get; set; }
    }
}
