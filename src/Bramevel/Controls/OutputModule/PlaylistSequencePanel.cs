/*
 * A scrolling flow layout of SequenceItemViewPanels for one Sequence. A user drags a view onto
 * another view to reorder the items and clicks a view's remove button to delete its item. These
 * changes are made on the Sequence, not on the views. PlaylistPanel then calls Add, Remove and
 * Move from the sequence's events. _viewPanels lets those calls find a view by item Id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Forms;
using FluentDragDrop;
using MoreLinq.Extensions;
using Bramevel.Types;

namespace Bramevel.Controls.OutputModule;

public sealed class PlaylistSequencePanel : FlowLayoutPanel
{
    /// <summary>
    /// Drag and remove handlers read this field when they run, so after LoadSequence they act on
    /// the new sequence.
    /// </summary>
    private Sequence _sequence; 
    
    private readonly List<SequenceItemViewPanel> _viewPanels = new();
    
    public PlaylistSequencePanel(Sequence sequence)
    {
        _sequence = sequence;

        MinimumSize = new(OutputModuleValues.MainWidth, 330);
        MaximumSize = MinimumSize with
        {
            Height = int.MaxValue
        };
        
        AutoScroll = true;
        FlowDirection = FlowDirection.LeftToRight;

        BackColor = GlobalStatic.LocalColor.Panel;
        Padding = Padding.Empty;
    }

    public void LoadSequence(Sequence sequence)
    {
        // Old views are removed and disposed before the field switches to the new sequence.
        Clear();

        _sequence = sequence;
        
        _sequence.Items
            .ForEach(x => Add(new(x)));
    }

    public void Add(SequenceItemViewPanel itemPanel)
    {
        this.InvokeIfRequired(() => Controls.Add(itemPanel));
        _viewPanels.Add(itemPanel);

        // Drag handling is wired on each child control present at this point.
        foreach (Control control in itemPanel.Controls)
        {
            control.Events().MouseDown
                .Subscribe(_ =>
                {
                    // Pressing a child starts a move drag that carries the item Id as text.
                    control
                        .InitializeDragAndDrop()
                        .Move()
                        .OnMouseMove()
                        .WithData(() => itemPanel.Id.ToString())
                        .WithoutPreview();
                });

            // provides visual feedback
            control.Events().DragEnter.Merge(control.Events().DragOver)
                .Subscribe(e => { e.Effect = DragDropEffects.Move; });
            
            // performs actual repositioning
            control.Events().DragEnter
                .Subscribe(e =>
                {
                    // Dropping onto the view that is being dragged does nothing. An Id that is
                    // missing from the current sequence, such as one from another playlist, is
                    // ignored.
                    if (Guid.TryParse(e.Data?.GetData(DataFormats.Text)?.ToString(), out Guid id))
                    {
                        if (id == itemPanel.Id)
                            return;
                            
                        if (_sequence.Items.FirstOrDefault(item => item.Id == id) is not { } source)
                            return;
                                
                        // The source item moves to the target's index: with items A, B, C,
                        // dragging A onto C calls Move(0, 2).
                        _sequence.Items.Move(
                            _sequence.Items.IndexOf(source),
                            _sequence.Items.IndexOf(_sequence.Items.First(x => x.Id == itemPanel.Id)));
                    }
                }); 
        }

        // The sequence removes the item, and the view goes once Remove(SequenceItem) is called for
        // it.
        itemPanel.RemoveButton.Events().MouseClick
            .Subscribe(_ => _sequence.Remove(itemPanel.SequenceItem));
    }

    private void Remove(SequenceItemViewPanel viewPanel)
    {
        // The view leaves the lookup list at once, while its removal from Controls and its
        // disposal run on the UI thread.
        _viewPanels.Remove(viewPanel);
        this.InvokeIfRequired(() =>
        {
            Controls.Remove(viewPanel);
            viewPanel.Dispose();
        });
    }

    public void Remove(SequenceItem item) => Remove(_viewPanels.First(x => x.Id == item.Id));

    /// <summary>
    /// The flow layout places children by index, so changing the child index moves the view on
    /// screen, while _viewPanels stays in its old order and is used only for lookup.
    /// </summary>
    public void Move(SequenceItem item, int targetIndex) => 
        Controls.SetChildIndex(_viewPanels.First(x => x.Id == item.Id), targetIndex);
    
    /// <summary>
    /// Iterating over a copy is needed because Remove changes _viewPanels during the loop.
    /// </summary>
    public void Clear() => _viewPanels.ToList().ForEach(Remove);
}
