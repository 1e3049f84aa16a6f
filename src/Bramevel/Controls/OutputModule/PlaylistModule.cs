/*
 * A panel that holds a playlist selector at the top and one PlaylistPanel per playlist in an
 * OutputList, and keeps those panels in step with the list. Added and Removed create and dispose
 * panels. Picking an entry in the selector calls SetActive on the list, and its ActiveChanged then
 * shows the matching panel and hides every other one. _playlistPanels maps a playlist Id to its
 * panel for these lookups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Windows.Forms;
using MoreLinq.Extensions;
using Bramevel.Types;

namespace Bramevel.Controls.OutputModule;

public sealed class PlaylistModule : Panel
{
    private readonly PlaylistSelector _playlistSelector;
    private readonly SceneSelectorFactory _sceneSelectorFactory;
    private readonly List<PlaylistPanel> _playlistPanels = new();
    
    public PlaylistModule(OutputList<PlaylistOutput> playlists, SceneSelectorFactory sceneSelectorFactory)
    {
        MinimumSize = new(OutputModuleValues.MainWidth, 438);
        // The width is fixed at MainWidth, and the height can grow without limit.
        MaximumSize = MinimumSize with
        {
            Height = int.MaxValue
        };
        
        
        _sceneSelectorFactory = sceneSelectorFactory;
        _playlistSelector = new(playlists)
        {
            Size = new(Width - 2, 30),
            Location = new(36, 16),
            BackColor = GlobalStatic.LocalColor.HeaderInactive
        };

        BackColor = GlobalStatic.LocalColor.HeaderInactive;
        Margin = new(0, 0, 0, 0);
        Padding = new(0, 0, 0, 0);
        Controls.Add(_playlistSelector);
        
        // This builds panels for the playlists already in the list. The Added subscription below
        // covers playlists added afterwards.
        Populate(playlists);

        playlists.Added
            .Subscribe(AddPlaylistPanel);

        playlists.Removed
            .Select(p => _playlistPanels.First(panel => panel.OutputId == p.Id))
            .Do(panel =>
            {
                _playlistPanels.Remove(panel);
                panel.Dispose();
            }) 
            .Subscribe(); 

        // Hotkeys switch from a thread-pool thread, where a panel never shown has no handle to
        // marshal through, so the switch is marshalled through this module.
        playlists.ActiveChanged
            .Subscribe(active => this.InvokeIfRequired(() =>
            {
                // The panel whose OutputId matches the active playlist is shown and all others are
                // hidden, so only the active playlist is visible.
                _playlistPanels.First(panel => panel.OutputId == active.Id).SetActive();
                _playlistPanels.Where(panel => panel.OutputId != active.Id).ForEach(panel => panel.SetInactive());
            })); 
        
        _playlistSelector.OutputSelected
            .Subscribe(playlists.SetActive);
        
    }

    private void Populate(OutputList<PlaylistOutput> outputs)
    {
        // Drawing stays suspended while the panels are added and resumes once at the end.
        DrawingControl.SuspendDrawing(this);

        foreach (PlaylistOutput o in outputs)
            AddPlaylistPanel(o);
        
        DrawingControl.ResumeDrawing(this);
    }

    private void AddPlaylistPanel(PlaylistOutput playlist)
    {
        // Every panel sits at the same Location just below the selector. PlaylistPanel starts
        // hidden, so the panels overlap unseen until ActiveChanged shows one.
        PlaylistPanel panel = new(playlist, _sceneSelectorFactory)
        {
            Location = new(0, _playlistSelector.Bottom),
            Anchor = AnchorStyles.Right | AnchorStyles.Top | AnchorStyles.Bottom
        };
        _playlistPanels.Add(panel);
        Controls.Add(panel);
    }
}
