/*
 * Draws a timeline strip with in, out and floating cursors into one reused bitmap, and shows it in
 * a 512x30 picture box. Pressing on the in or out cursor starts a drag. Mouse moves during a drag
 * move that cursor within limits and publish its left edge as a fraction of Width. When no drag is
 * active, mouse moves make the floating cursor follow the pointer. Every mouse-driven move redraws
 * and emits PositionChanged. The public Move methods take fractions, redraw and emit nothing.
 */
using System;
using System.Drawing;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows.Forms;

namespace Bramevel.Controls.EditorModule;

public class TimelineControl : Panel
{
	public Subject<float> PositionChanged = new();
	public Subject<float> InCursorMoved = new();
	public Subject<float> OutCursorMoved = new();
	
	private PictureBox _timeline = new() {Size = new Size(512, 30)};
	/// <summary>
	/// The 10-pixel cursors start centred on x = 0 and x = 512, the two ends of the strip.
	/// </summary>
	Rectangle _inCursor = new(-5, 0, 10, 30);
	Rectangle _outCursor = new(507, 0, 10, 30);
	Rectangle _floatingCursor = new(0,0,4,30);

	private bool _inCursorDragging;
	private bool _outCursorDragging;
	private bool IsDragging => _inCursorDragging || _outCursorDragging;
	/// <summary>
	/// Draws into _image, the one bitmap repainted on every redraw.
	/// </summary>
	Graphics _graphics;
	Bitmap _image;
	public TimelineControl()
	{
		// The panel takes the picture box's size, so Width, the divisor for every fraction, is
		// 512.
		Size = _timeline.Size;
		_image = new Bitmap(Width, Height);
		_graphics = Graphics.FromImage(_image);
		DrawTimeline();
		
		_timeline.BackColor = Color.Red;
		Controls.Add(_timeline);
		
		_timeline.Events().MouseDown
			.Select(e => CursorHit(e.Location))
			.Subscribe(cursor =>
			{
				// This compares rectangles by value, so it matches by bounds; a null hit matches
				// neither cursor.
				if (cursor == _inCursor)
					_inCursorDragging = true;
				else if (cursor == _outCursor)
					_outCursorDragging = true;
			});

		_timeline.Events().MouseUp.Where(_ => IsDragging)
			.Subscribe(_ =>
			{
				_inCursorDragging = _outCursorDragging = false;
			});

		// The in cursor only moves while the pointer is past x = 5 and left of the out cursor. For
		// example, pointer x = 100 puts its X at 95 and emits 95/512 ≈ 0.186.
		_timeline.Events().MouseMove.Where(_ => _inCursorDragging)
			.Where(e => e.X > 5)
			.Where(e => e.X < _outCursor.X)
			.Subscribe(e =>
			{
				MoveCursorRect(ref _inCursor, e.X);
				InCursorMoved.OnNext((float)_inCursor.X / Width);
			});

		// The out cursor stays left of 507 (Width minus half its width) and right of the in
		// cursor's right edge.
		_timeline.Events().MouseMove.Where(_ => _outCursorDragging)
			.Where(e => e.X < Width - (_outCursor.Width / 2))
			.Where(e => e.X > _inCursor.Right)
			.Subscribe(e =>
			{
				MoveCursorRect(ref _outCursor, e.X);
				OutCursorMoved.OnNext((float)_outCursor.X / Width);
			});

		_timeline.Events().MouseMove.Where(_ => !IsDragging)
			.Subscribe(e =>
			{
				MoveCursorRect(ref _floatingCursor, e.X);
			});
	}

	public void MoveInCursor(float position)
	{
		// Subtracts 5 so the 10-wide cursor centres on the point; 0.5 gives X = 256 - 5 = 251.
		_inCursor.Location = new Point((int)(position * Width) -5, 0);
		DrawTimeline();
	}
	public void MoveOutCursor(float position)
	{
		_outCursor.Location = new Point((int)(position * Width) - 5, 0);
		DrawTimeline();
	}

	public void MoveFloatingCursor(float position)
	{
		// The floating cursor's left edge, not its centre, goes at the point.
		_floatingCursor.Location = new Point((int)(position * Width), 0);
		DrawTimeline();
	}

	/// <summary>
	/// Clears to black, fills the khaki span between the two cursors, then paints the cursors; the
	/// floating cursor is hidden while dragging.
	/// </summary>
	private void DrawTimeline()
	{
		_graphics.Clear(Color.Black);
		_graphics.FillRectangle(Brushes.Khaki,
			new Rectangle(_inCursor.Right, 0, _outCursor.Left - _inCursor.Right, Height));
		_graphics.FillRectangle(Brushes.DarkGray, _inCursor);
		_graphics.FillRectangle(Brushes.DarkGray, _outCursor);

		if (!IsDragging)
			_graphics.FillRectangle(Brushes.SkyBlue, _floatingCursor);

		_timeline.Image = _image;
	}

	/// <summary>
	/// The in cursor is checked first, so it wins where the two overlap.
	/// </summary>
	private Rectangle? CursorHit(Point point)
	{
		if (_inCursor.Contains(point))
			return _inCursor;
		else if (_outCursor.Contains(point))
			return _outCursor;

		return null;
	}

	/// <summary>
	/// Centres the rectangle on x, e.g. x = 100 with width 4 gives X = 98, then redraws and emits
	/// the new left edge over Width.
	/// </summary>
	private void MoveCursorRect(ref Rectangle cursor, int x)
	{
		cursor.Location = new Point(x - (cursor.Width / 2), 0);
		DrawTimeline();
		PositionChanged.OnNext((float)cursor.X / Width);
	}
}
