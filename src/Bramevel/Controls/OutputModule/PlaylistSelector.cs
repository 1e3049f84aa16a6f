/*
 * A flow panel with one SelectorButton per playlist output. Clicking a button publishes its
 * playlist on OutputSelected. Whenever the list's ActiveChanged fires, the button whose id matches
 * the active output is highlighted.
 */
using Bramevel.Types;
using System;
using System.Collections.Generic;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Windows.Forms;
using static Bramevel.GlobalStatic;

namespace Bramevel.Controls.OutputModule;

public class PlaylistSelector : FlowLayoutPanel
{
	public Subject<PlaylistOutput> OutputSelected = new();
	private List<SelectorButton> selectorButtonList = new();
	private OutputList<PlaylistOutput> _outputs;
	
	public PlaylistSelector(OutputList<PlaylistOutput> outputs)
	{
		_outputs = outputs;
		Populate();
		_outputs.ActiveChanged.Subscribe(x => this.InvokeIfRequired(() => SetActiveButton(x.Id)));
	}

	/// <summary>
	/// Appends one button per output in the list and keeps the buttons already added.
	/// </summary>
	public void Populate()
	{
		DrawingControl.SuspendDrawing(this);

		foreach (var playlist in _outputs)
			AddSelectorButton(playlist);

		DrawingControl.ResumeDrawing(this);
	}

	/// <summary>
	/// Buttons with a matching id become active and all others inactive, so no button stays active
	/// when nothing matches.
	/// </summary>
	public void SetActiveButton(Guid outputId)
	{
		foreach (var selectorButton in selectorButtonList)
		{
			if (selectorButton.OutputId == outputId)
				selectorButton.SetActive();
			else
				selectorButton.SetInactive();
		}
	}

	
	public void AddSelectorButton(PlaylistOutput playlist)
	{
		SelectorButton button = new SelectorButton(playlist);
		selectorButtonList.Add(button);
		Controls.Add(button);
		button.Events().Click.Subscribe(_ => OutputSelected.OnNext(playlist));
	}
}
