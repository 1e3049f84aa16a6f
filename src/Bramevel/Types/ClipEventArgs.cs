/*
 * Event payload for clip and category events; each constructor fills only its own properties and
 * leaves the rest null or default.
 */
using System;
using System.Drawing;

namespace Bramevel.Types
{
    public class ClipEventArgs : EventArgs
    {
        public Clip Clip { get; }

        public Point Location { get; }

        public Category OldCategory { get; }

        public Category ClearedCategory { get; }

        public ClipEventArgs(Clip clip)
        {
            Clip = clip;
        }

        public ClipEventArgs(Clip clip, Point location)
        {
            Clip = clip;
            Location = location;
        }

        public ClipEventArgs(Clip clip, Category oldCategory)
        {
            Clip = clip;
            OldCategory = oldCategory;
        }

        /// <summary>
        /// Only ClearedCategory is set here; Clip stays null, so handlers must check which
        /// constructor built the args.
        /// </summary>
        public ClipEventArgs(Category category)
        {
            ClearedCategory = category;
        }
    }
}
