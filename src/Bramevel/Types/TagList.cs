/*
 * Tag collection whose Add supplies a default name and a palette colour not already in use.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using MoreLinq;
using QuaroNix;

namespace Bramevel.Types
{
    public class TagList : RxList<Tag>
    {
        /// <summary>
        /// The palette Add chooses from, ten colours in order.
        /// </summary>
        public static readonly List<Color> Colors = new List<Color>
        {
            Color.HotPink,
            Color.BlueViolet,
            Color.DarkGreen,
            Color.DarkCyan,
            Color.SeaGreen,
            Color.DarkRed,
            Color.DarkSlateGray,
            Color.SlateBlue,
            Color.YellowGreen,
            Color.Sienna,
        };

        public TagList(IEnumerable<Tag>? collection = null) : base(collection)
        {
        }

        public new void Add(Tag tag)
        {
            // An existing name is kept; otherwise the third tag becomes "Tag 3".
            tag.Name ??= "Tag " + (Count + 1);
            // Any colour passed in is replaced; once all ten are taken, FirstOrDefault gives the
            // default empty Color.
            tag.Color = Colors
                .Except(this.Select(x => x.Color))
                .FirstOrDefault();

            base.Add(tag);
        }
    }
}
