/*
 * Builds a borderless window with a 24-pixel dark blue header that drags the window and holds an X
 * button. AddSelector can add a right-docked column with one button per sub-panel; clicking a
 * button shows its sub-panel and hides the rest. Each sub-panel's Tag serves as its button text,
 * its lookup key and the key for highlighting. Show(owner) does nothing when the window is already
 * visible. Otherwise it shows the window and centres it on its owner.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Bramevel;
using static Bramevel.GlobalStatic;

namespace TelbeRia;

/// <summary>
/// A borderless settings window with its own header and close button. A user's close only hides it,
/// so the same instance and its state are reused.
/// </summary>
public class SettingsForm : Form
{
    protected Panel headerPanel;

    public SettingsForm()
    {
        AutoSize = true;
        StartPosition = FormStartPosition.CenterParent;
        FormBorderStyle = FormBorderStyle.FixedSingle;
        MaximizeBox = false;
        MinimizeBox = false;
        ShowInTaskbar = false;

        // Replaces the FixedSingle style set above, so the window has no system frame; the header
        // panel takes its place.
        FormBorderStyle = FormBorderStyle.None;

        BackColor = LocalColor.HeaderInactive;
        Size = new Size(556, 400);

        // Width is read after Size is set, so the header is 556 wide. With no Dock or Anchor, it
        // keeps that width.
        headerPanel = new()
        {
            Size = new(Width, 24),
            Margin = new Padding(0),
            BackColor = Color.DarkBlue
        };

        Button closeButton = new()
        {
            Size = new Size(24, 24),
            BackColor = Color.Black,
            ForeColor = Color.Silver,
            Text = "X",
            FlatStyle = FlatStyle.Flat,
            Dock = DockStyle.Right
        };

        closeButton.FlatAppearance.BorderSize = 0;

        headerPanel.Controls.Add(closeButton);
        Controls.Add(headerPanel);

        DragEnabler dragger = new DragEnabler();
        // Dragging the header moves the whole window.
        dragger.EnableDragging(headerPanel);

        closeButton.MouseClick += (_, _) => { Close(); };

        // A user's close is cancelled, so Close from the X button only hides the window; the
        // owner or the application closing closes it.
        this.FormClosing += (sender, e) =>
        {
            if (e.CloseReason != CloseReason.UserClosing) return;
            e.Cancel = true;
            Hide();
        };
    }

    /// <summary>
    /// The early return keeps a second call from re-centring a window that is already open.
    /// </summary>
    public void Show(IWin32Window owner)
    {
        if (Visible)
            return;
        
        base.Show(owner);
        
        if (Owner != null)
        {
            // Centres the window on its owner. An owner at (100,100), 800x600, with this 556x400
            // window gives (222,200).
            Location = new Point(
                Owner.Location.X + (Owner.Width / 2) - (Width / 2),
                Owner.Location.Y + (Owner.Height / 2) - (Height / 2)
            );
        }
    }
    
    /// <summary>
    /// Mono's Form skips docking and anchoring while AutoSize leaves the size unchanged, so the
    /// layout engine is run here as well.
    /// </summary>
    protected override void OnLayout(LayoutEventArgs levent)
    {
        base.OnLayout(levent);
        LayoutEngine.Layout(this, levent);
    }

    /// <summary>
    /// Stays null until AddSelector is called.
    /// </summary>
    protected SettingsPanelSelector _selector;
    /// <summary>
    /// Each call adds a new selector. subPanels must be non-empty and each Tag non-null, because
    /// First and Tag.ToString throw otherwise. The sub-panels are not added to any control
    /// collection here.
    /// </summary>
    public void AddSelector(UserControl[] subPanels)
    {
        _selector = new SettingsPanelSelector(subPanels);
        Controls.Add(_selector);
    }
    
    
    public class SettingsPanelSelector : FlowLayoutPanel
    {
        private UserControl[] _subPanels;

        public SettingsPanelSelector(UserControl[] subPanels)
        {
            _subPanels = subPanels;
            BackColor = LocalColor.HeaderInactive;
            Anchor = AnchorStyles.Top | AnchorStyles.Right;
            AutoSize = true;
            Dock = DockStyle.Right;
            FlowDirection = FlowDirection.TopDown;
            // The 24-pixel top padding leaves room for the header.
            Padding = new Padding(0, 24, 0, 0);
            Margin = new Padding(0, 24, 0, 0);

            foreach (UserControl subPanel in subPanels)
            {
                // Every sub-panel starts hidden, and the first one is shown at the end of the
                // constructor.
                subPanel.Visible = false;
                subPanel.Location = new Point(0, 24);
                subPanel.Margin = new Padding(0);
                subPanel.BackColor = LocalColor.Header;
                
                Button selectorButton = new()
                {
                    BackColor = LocalColor.HeaderInactive,
                    ForeColor = Color.White,
                    Font = new Font("Segoe UI", 8, FontStyle.Bold),
                    FlatStyle = FlatStyle.Flat,
                    Text = subPanel.Tag.ToString(),
                    Size = new Size(75, 35),
                    Margin = new Padding(0,0,0,1)
                    
                };

                selectorButton.FlatAppearance.BorderSize = 0;
                Controls.Add(selectorButton);
                
                selectorButton.Click += (sender, e) =>
                {
                    ShowPanel(subPanel);
                };
            }

            DragEnabler dragger = new DragEnabler();
            // The sub-panels also drag the window.
            dragger.EnableDragging(subPanels);
            
            ShowPanel( subPanels.First());
        }

        public void ShowPanel(string tag)
        {
            // The tag must be a string equal to the given one; otherwise First throws.
            ShowPanel(_subPanels.First(x => (string)x.Tag == tag));
        }

        private void ShowPanel(UserControl selectedSubPanel)
        {
            foreach (UserControl subPanel in _subPanels)
            {
                if (subPanel == selectedSubPanel)
                    subPanel.Show();
                else
                    subPanel.Hide();
            }

            // Only buttons are added to this panel. Highlighting matches button text to the tag,
            // so buttons sharing a tag text are all highlighted.
            foreach (Button control in Controls)
            {
                if (control.Text == selectedSubPanel.Tag.ToString())
                {
                    control.BackColor = LocalColor.Header;
                }
                else
                {
                    control.BackColor = LocalColor.HeaderInactive;
                }
            }
        }
    }
}
