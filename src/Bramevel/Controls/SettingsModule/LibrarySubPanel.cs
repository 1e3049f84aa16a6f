/*
 * Builds the library settings page from the designer layout plus three ReactiveListPanels bound to
 * the settings' categories, tags and replay watcher paths, placed where the hidden designer panels
 * sit. The add buttons append default items to those settings lists, and the list panels turn each
 * item into an entry row. Two checkboxes are bound both ways to boolean settings. Each entry class
 * wraps one item, binds its editors both ways, and supplies the RemoveButton that the list panel
 * uses.
 */
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows.Forms;
using QuaroNix.WinForms;

namespace Bramevel.Controls.SettingsModule
{
    public partial class LibrarySubPanel : UserControl
    {
        public LibrarySubPanel(Settings settings)
        {
            InitializeComponent();
            Tag = "Library";

            // Only the category list is given MinimumEntries = 1; the tag and watcher lists get no
            // minimum.
            ReactiveListPanel<Category, LibraryTabEntry> libraryTabs = new ReactiveListPanel<Category, LibraryTabEntry>(settings.Categories)
            {
                Location = new Point(33, 43),
                Size = new Size(206, 98),
                MinimumEntries = 1
            };
            ReactiveListPanel<Bramevel.Types.Tag, TagEntry> tagsPanel = new ReactiveListPanel<Bramevel.Types.Tag, TagEntry>(settings.Tags)
            {
                Location = new Point(247, 43),
                Size = new Size(216, 98)
            };
            ReactiveListPanel<InputPath, ReplayWatcherEntry> replayWatchersPanel = new ReactiveListPanel<InputPath, ReplayWatcherEntry>(settings.ReplayWatcherPaths)
            {
                Location = new Point(33, 245),
                Size = new Size(420, 98)
            };
            Controls.AddRange(new Control[] { libraryTabs, tagsPanel, replayWatchersPanel });

            // Each click adds a default Category; the list panel builds its LibraryTabEntry row
            // from it.
            addLibraryTabButton.Events().MouseClick.Subscribe(_ => settings.Categories.Add(new Category()));
            addTagButton.Events().MouseClick.Subscribe(_ => settings.Tags.Add(new Bramevel.Types.Tag()));
            // When the new InputPath has no path, ReplayWatcherEntry opens a folder picker as its
            // entry is built; a cancelled picker leaves no path, and the entry goes again.
            addReplayWatcherButton.Events().MouseClick.Subscribe(_ =>
            {
                var inputPath = new InputPath();
                settings.ReplayWatcherPaths.Add(inputPath);
                if (string.IsNullOrEmpty(inputPath.Path)) settings.ReplayWatcherPaths.Remove(inputPath);
            });

            // A checkbox change writes the setting, and the BindTo below writes the setting back
            // to Checked, so changes from either side reach the other.
            hoverPreviewCheckBox.Events().CheckedChanged.Subscribe(_ => settings.LibraryPreviewEnabled = hoverPreviewCheckBox.Checked);
            copyImportedFilesCheckBox.Events().CheckedChanged.Subscribe(_ => settings.CopyImportedFiles = copyImportedFilesCheckBox.Checked);

            settings.WhenAnyValue(x => x.LibraryPreviewEnabled).BindTo(hoverPreviewCheckBox, cb => cb.Checked);
            settings.WhenAnyValue(x => x.CopyImportedFiles).BindTo(copyImportedFilesCheckBox, cb => cb.Checked);
            // The add-tab button stays enabled only while there are fewer than 9 categories: with
            // 8 it is enabled, and adding a ninth turns it off until one is removed.
            settings.WhenAnyValue(x => x.Categories.Count)
                .Select(count => count < 9)
                .BindTo(addLibraryTabButton, b => b.Enabled);
        }
    }

    /// <summary>
    /// One tag row holding a name box, a color dropdown filled from TagList.Colors, and a remove
    /// button.
    /// </summary>
    public class TagEntry : ReactiveItemPanel<Bramevel.Types.Tag>
    {
        public TagEntry(Bramevel.Types.Tag tag)
        {
            Item = tag;
            Size = new Size(184, 23);

            TextBox nameTextBox = new TextBox()
            {
                Location = new Point(1, 1),
                Size = new Size(70, 20)
            };

            ComboBox colorComboBox = new ComboBox()
            {
                Location = new Point(nameTextBox.Right + 4, 0),
                Size = new Size(70, 20),
                DisplayMember = "Name",
                AutoCompleteMode = AutoCompleteMode.None,
                DropDownStyle = ComboBoxStyle.DropDownList
            };

            // Width comes from the Size set above, so the button lands at 184 - 24 = 160; setting
            // Size after this line would misplace it.
            RemoveButton = new Button()
            {
                Location = new Point(Width - 24, 1),
                Size = new Size(20, 20),
                Text = "X",
                BackColor = Color.FromArgb(88, 87, 88),
                FlatStyle = FlatStyle.Flat
            };

            Controls.AddRange(new Control[] { nameTextBox, colorComboBox, RemoveButton });

            //fill color combo
            Bramevel.Types.TagList.Colors.ForEach(x => colorComboBox.Items.Add(x));

            //UI event handling
            nameTextBox.Events().TextChanged.Subscribe(_ => tag.Name = nameTextBox.Text);
            // SelectedItem is cast to Color, so every item added to the combo must be a Color.
            colorComboBox.Events().SelectedValueChanged.Subscribe(_ => tag.Color = (Color)colorComboBox.SelectedItem);

            //bind tag values to entry
            tag.WhenAnyValue(x => x.Name).BindTo(nameTextBox, tb => tb.Text);
            // Changes made in code to the tag's Color select the matching combo item, and that
            // selection is written back through the handler above.
            tag.WhenAnyValue(x => x.Color).BindTo(colorComboBox, cb => cb.SelectedItem);
        }
    }

    /// <summary>
    /// One category row with its index label, an editable name, and a remove button.
    /// </summary>
    public class LibraryTabEntry : ReactiveItemPanel<Category>
    {
        public LibraryTabEntry(Category category)
        {
            // Size is set first because the label and the button positions are computed from
            // Height and Width.
            Size = new Size(186, 23);
            Margin = Padding.Empty;
            Item = category;

            // The label is a square of Height × Height, 23 × 23, so the name box below starts at
            // 23 + 4 = 27.
            Label indexLabel = new Label()
            {
                Size = new Size(Height, Height),
                ForeColor = GlobalStatic.LocalColor.Text,
                TextAlign = ContentAlignment.MiddleCenter
            };

            TextBox nameTextBox = new TextBox()
            {
                Location = new Point(indexLabel.Right + 4, 2),
            };

            RemoveButton = new Button()
            {
                Location = new Point(Width - 24, 1),
                Size = new Size(20, 20),
                Text = "X",
                BackColor = Color.FromArgb(88, 87, 88),
                FlatStyle = FlatStyle.Flat
            };

            Controls.AddRange(new Control[] { indexLabel, nameTextBox, RemoveButton });

            nameTextBox.Events().TextChanged.Subscribe(_ => category.Name = nameTextBox.Text);
            // The index label is read-only: it shows Category.Index, and no handler writes to that
            // value.
            category.WhenAnyValue(x => x.Index).BindTo(indexLabel, l => l.Text);
            category.WhenAnyValue(x => x.Name).BindTo(nameTextBox, tb => tb.Text);
        }
    }

    /// <summary>
    /// One watcher row; when the path is empty it asks for a folder while it is being built, and it
    /// shows the chosen path with a remove button.
    /// </summary>
    public class ReplayWatcherEntry : ReactiveItemPanel<InputPath>
    {
        public ReplayWatcherEntry(InputPath inputPath)
        {
            if (string.IsNullOrEmpty(inputPath.Path))
            {
                GetAndSetPath(inputPath);
            }

            // Item is assigned before the empty-path check, so even an entry without children is
            // tied to its InputPath.
            Item = inputPath;

            // A cancelled dialog leaves the path empty; the entry then returns with no children
            // or remove button, and the list panel drops it when the path is taken out again.
            if (string.IsNullOrEmpty(inputPath.Path))
            {
                return;
            }

            // With Width 400 the remove button sits at 376, to the right of the 360-wide path
            // label.
            Size = new Size(400, 20);

            Label pathLabel = new Label()
            {
                Size = new Size(360, 20),
                ForeColor = Color.White,
                Text = inputPath.Path
            };

            RemoveButton = new Button()
            {
                Location = new Point(Width - 24, 0),
                Size = new Size(20, 20),
                Text = "X",
                BackColor = Color.FromArgb(88, 87, 88),
                FlatStyle = FlatStyle.Flat
            };

            Controls.AddRange(new Control[] { pathLabel, RemoveButton });
        }

        /// <summary>
        /// Only an OK result sets Path; on cancel the path stays as it was, which is empty on the
        /// constructor's call path. The dialog is disposed by the using block.
        /// </summary>
        private static void GetAndSetPath(InputPath inputPath)
        {
            using (FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog())
            {
                if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
                {
                    inputPath.Path = folderBrowserDialog.SelectedPath;
                }
            }
        }
    }
}
