/*
 * Holds feature switches, relative directory paths, date and time format strings, and the
 * crossfade names, together with helpers for the dark UI: alternating row colours by child index,
 * docked border edges, and shared colour and font tables. Each path ends in a slash, so a file
 * name can be appended by simple concatenation.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;

namespace Bramevel
{
    public static class GlobalStatic
    {
        public const string CURRENT_VERSION = "Build 13 Pre 6";
        public const string BUILD_DATE = "2022-10-29";
        public const bool PRERELEASE = true;
        public const bool CHECK_FOR_UPDATES = true;
        public const bool MEDIA_IMPORTER_ENABLED = true;
        public const bool VLC_ENABLED = true;
        public const bool LOAD_SETTINGS = true;

        public const string CLIP_DIRECTORY = "clips/";
        /// <summary>
        /// Sits inside CLIP_DIRECTORY, so thumbnails sit alongside the clips.
        /// </summary>
        public const string THUMBNAIL_DIRECTORY = "clips/thumbnails/";
        public const string SEQUENCE_DIRECTORY = "sequences/";

        public const string CUSTOM_NAME_DATE_FORMAT = "H:mm:ss";
        /// <summary>
        /// Colons and dots are escaped because TimeSpan custom formats need literal characters
        /// escaped. 83.45 s shows as "01:23" here and as "01:23.45" with the editor format. Hours
        /// are not shown.
        /// </summary>
        public const string DURATION_TIMESPAN_FORMAT = "mm\\:ss";
        public const string EDITOR_TIMESPAN_FORMAT = "mm\\:ss\\.ff";
        /// <summary>
        /// The trailing space keeps the date apart from whatever text follows it in a file name.
        /// </summary>
        public const string FILE_NAME_DATE_FORMAT = "yyyy-MM-dd HH-mm-ss ";

        /// <summary>
        /// Apart from "none", the entries are transition names for ffmpeg's xfade filter.
        /// </summary>
        public readonly static List<string> CrossfadeStrings = new List<string>() { "none", "fade", "fadewhite", "fadeblack", "pixelize", "radial", "wipeleft", "wiperight", "wipeup", "wipedown" };

        public static bool ClipExists(Clip clip) => System.IO.File.Exists(clip.FullPath);

        public static void ApplyStriping(this Control.ControlCollection controls)
        {
            foreach (Control control in controls)
            {
                // Each child is coloured by its own index in the collection, so neighbouring
                // children alternate.
                control.BackColor = LocalColor.Stripe(controls.GetChildIndex(control));
            }
        }
        public static void ApplyStriping(this Control control)
        {
            // A control without a parent has no index to stripe by, so it keeps its colour.
            if (control.Parent == null)
                return;
            control.BackColor = LocalColor.Stripe(control.Parent.Controls.GetChildIndex(control));
        }

        /// <summary>
        /// The four 2-pixel edges are docked to the panel's sides, so they follow its size. They
        /// are brought to front so they draw over existing children.
        /// </summary>
        public static void AddBorders(Panel panel)
        {
            var panels = new List<Panel>
            {
                new Panel { Dock = DockStyle.Left,  Width = 2 },
                new Panel { Dock = DockStyle.Top, Height = 2 },
                new Panel { Dock = DockStyle.Right, Width = 2 },
                new Panel { Dock = DockStyle.Bottom, Height = 2 }
            };
            panels.ForEach(p => p.BackColor = LocalColor.Border);
            panel.Controls.AddRange(panels.ToArray());
            panels.ForEach(p => p.BringToFront());
        }

        public struct LocalColor
        {
            /// <summary>
            /// Even indexes get the darker shade and odd ones the lighter, so index 0 is darker and
            /// index 3 is lighter.
            /// </summary>
            public static Color Stripe(int i) => i % 2 == 0 ? Color.FromArgb(27, 27, 27) : Color.FromArgb(37, 37, 37);
            public static Color Border = Color.Black;
            public static Color Header = Color.FromArgb(7, 7, 7);
            public static Color HeaderInactive = Color.FromArgb(27, 27, 27);
            public static Color Control = Color.FromArgb(47, 47, 47);
            public static Color Panel = Color.FromArgb(68, 67, 68);
            public static Color OnColor = Color.DarkOrange;
            public static Color OffColor = Color.FromArgb(88, 87, 87);
            public static Color Ready = Color.RoyalBlue;
            public static Color Processing = Color.DarkOrange;
            public static Color ModOff = Color.FromArgb(27, 27, 27);
            public static Color Text = Color.White;
            public static Color OnText = Color.FromArgb(17, 17, 17);
            public static Color OffText = Color.FromArgb(207, 207, 207);
            public static Color DisabledText = Color.FromArgb(57, 57, 57);
        }

        public struct LocalFont
        {
            /// <summary>
            /// These fonts are created once and shared by every control that uses them.
            /// </summary>
            public static Font Header = new Font("Segoe UI", 12.0f, FontStyle.Bold);
            public static Font ThickWidget = new Font("Arial", 12.0f, FontStyle.Regular);
        }
    }
}
