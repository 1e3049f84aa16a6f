/*
 * Shows a sequence list in a panel with a fixed width and an open-ended height, filled through a
 * ReactiveListPanel that is bound to the given SequenceList.
 */
using Bramevel.Controls.LibraryModule;
using Bramevel.Types;
using System.Drawing;
using System.Windows.Forms;
using QuaroNix;
using QuaroNix.WinForms;

namespace Bramevel.Controls.SequenceLibraryModule
{
    public sealed class SequenceLibraryModule : Panel
    {
        public SequenceLibraryModule(SequenceList sequences)
        {
            // Width is fixed at 430 while height can run from 120 up to int.MaxValue; the inner
            // list panel copies both limits.
            MinimumSize = new Size(430, 120);
            Size maxSize = MinimumSize;
            maxSize.Height = int.MaxValue;
            MaximumSize = maxSize;
            Margin = Padding.Empty;

            // The list panel starts with a null list, and its data comes from the BindDataSource
            // call below; newest entries are sorted first.
            ReactiveListPanel<Sequence, SequenceViewPanelRx> sequenceListPanel = new ReactiveListPanel<Sequence, SequenceViewPanelRx>((RxList<Sequence>)null)
            {
                MinimumSize = MinimumSize,
                MaximumSize = MaximumSize,
                SortMode = ReactiveListPanelSortMode.Newest,
                BackColor = GlobalStatic.LocalColor.Panel,
                Dock = DockStyle.Fill
            };

            sequenceListPanel.BindDataSource(sequences);

            Controls.AddRange(new Control[] {sequenceListPanel });
        }
    }
}
