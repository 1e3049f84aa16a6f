/*
 * A WinForms user control that edits a shared Settings object: replay watch folders and their
 * target categories, categories with their output, name and hotkey, the number of outputs,
 * encoding and audio options, slow-mode speed, the OBS websocket connection and global hotkeys.
 * The constructor builds the designer controls, then adds two custom list boxes bound to the
 * settings collections and a hidden hotkeys panel. SetInitialValues then copies stored values into
 * the controls before AddHandlers attaches the lambda handlers, so loading does not trigger those
 * handlers. Most handlers update Settings and call WriteToDisk at once; the OBS address, port,
 * password and scene handlers only change values in memory.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Bramevel.Controls;
using Bramevel.Controls.SettingsPanel;
using TelbeRia;
using TelbeRia.GlobalHotkeys;

namespace Bramevel
{
    public class SettingsPanel : UserControl
    {
        /// <summary>
        /// Shared with the list boxes and hotkey controls built in the constructor, which receive
        /// its collections directly, so edits made through them reach the same objects.
        /// </summary>
        private Settings settings;
        private CategoriesListBox catBox;
        private InputPathListBox inputBox;
        private System.ComponentModel.IContainer components = null;
        private Label label1;
        private ComboBox slowSpeedComboBox;
        private Button customAudioPathButton;
        private Label customAudioPathLabel;
        private CheckBox customAudioCheckBox;
        private CheckBox nvencCheckBox;
        private Label label2;
        private NumericUpDown numericOutputs;
        private Label label3;
        private Button inputRemoveButton;
        private Button inputAddButton;
        private ComboBox inputPathDestinationComboBox;
        private Button categoryRemoveButton;
        private Button categoryAddButton;
        private TextBox catHotKeyTextBox;
        private TextBox catNameTextBox;
        private Label label4;
        private ComboBox catOutputComboBox;
        private Label label5;
        private Label catNameLabel;
        private Label label6;
        private Button aboutButton;
        /// <summary>
        /// Created hidden and toggled by hotkeysButton; it overlays the rest of the panel when
        /// shown.
        /// </summary>
        private FlowLayoutPanel hotkeysPanel = new FlowLayoutPanel() { Visible = false, FlowDirection = FlowDirection.TopDown };
        private CheckBox editorAutoplayCheckBox;
        private CheckBox obsEnableCheckBox;
        private TextBox obsAddressTextBox;
        private TextBox obsPasswordTextBox;
        private Label obsAddressLabel;
        private Label obsPasswordLabel;
        private Label obsPortLabel;
        private NumericUpDown obsPortNumericUpDown;
        private Label obsReplaySceneLabel;
        private TextBox obsReplaySceneTextBox;
        private Button obsConnectButton;
        private Button hotkeysButton;
        private DragEnabler dragEnabler = new DragEnabler();

        public SettingsPanel(Settings settings)
        {
            InitializeComponent();
            this.settings = settings;
            inputBox = new InputPathListBox(settings.ReplayWatcherPaths) { Location = new Point(73, 40) };
            this.Controls.Add(inputBox);
            catBox = new CategoriesListBox(settings.Categories) { Location = new Point(254, 40) };
            this.Controls.Add(catBox);

            foreach (var hotkey in settings.GlobalHotkeys)
            {
                hotkeysPanel.Controls.Add(new HotkeyInputControl(hotkey, settings.GlobalHotkeys));
            }
            this.Controls.Add(hotkeysPanel);
            hotkeysPanel.Location = new Point(67, 20);
            // Fills from its location to the right edge, leaving room for the Hotkeys button
            // column, and down to the bottom; at the designer size 566x394 that is 566-75-67 = 424
            // wide and 394-20 = 374 high.
            hotkeysPanel.Size = new Size(this.Width - hotkeysButton.Width - hotkeysPanel.Location.X, this.Height - hotkeysPanel.Location.Y);
            hotkeysPanel.BorderStyle = BorderStyle.FixedSingle;
            // Keeps the panel above the designer controls it overlaps when it becomes visible.
            hotkeysPanel.BringToFront();

            // Values are loaded before AddHandlers runs, so setting numericOutputs here does not
            // rebuild the outputs list or write to disk.
            SetInitialValues();
            AddHandlers();

            dragEnabler.EnableDragging(this);
        }

        private void SetInitialValues()
        {
            ToggleCategoryAddRemove();
            nvencCheckBox.Checked = settings.NvencEnabled;
            editorAutoplayCheckBox.Checked = settings.EditorAutoplay;
            numericOutputs.Value = settings.NumberOfOutputs;
            // Setting Checked raises the designer-wired customAudioCheckBox_CheckedChanged when
            // the value differs, which stores the same value back and writes to disk.
            customAudioPathButton.Enabled = customAudioCheckBox.Checked = settings.CustomAudioEnabled;
            customAudioPathLabel.Text = settings.CustomAudioPath;

            // Items are added here rather than in the designer; SetInitialValues runs once, from
            // the constructor, so they are not duplicated.
            slowSpeedComboBox.Items.AddRange(new string[] { "25%", "33%", "50%", "62%" });
            // The stored rate must match one of these strings exactly for an item to be selected.
            slowSpeedComboBox.SelectedItem = settings.SlowModePlaybackRate;

            // The OBS handlers are wired in InitializeComponent, so this assignment, and those
            // below, run them when a stored value differs from the designer default, which can
            // enable the Connect button.
            obsEnableCheckBox.Checked = obsAddressLabel.Enabled = obsAddressTextBox.Enabled = obsPortLabel.Enabled =
                obsPortNumericUpDown.Enabled = obsPasswordLabel.Enabled = obsPasswordTextBox.Enabled = obsReplaySceneLabel.Enabled =
                obsReplaySceneTextBox.Enabled = settings.ObsWebsocket.Enabled;
            obsAddressTextBox.Text = settings.ObsWebsocket.Address;
            obsPortNumericUpDown.Value = settings.ObsWebsocket.Port;
            obsPasswordTextBox.Text = settings.ObsWebsocket.Password;
            obsReplaySceneTextBox.Text = settings.ObsWebsocket.ReplaySceneName;

            PopulateInputPathDestinationComboBox();
        }

        private void AddHandlers()
        {
            nvencCheckBox.CheckedChanged += (sender, e) =>
            {
                settings.NvencEnabled = nvencCheckBox.Checked;
                settings.WriteToDisk();
            };
            slowSpeedComboBox.SelectedIndexChanged += (sender, e) =>
            {
                settings.SlowModePlaybackRate = slowSpeedComboBox.Text;
                settings.WriteToDisk();
            };
            settings.Categories.CollectionChanged += (sender, e) =>
            {
                ToggleCategoryAddRemove();
                PopulateInputPathDestinationComboBox();
            };
            // Old bindings are cleared so the name box follows only the newly selected category;
            // DataSourceUpdateMode.Never stops the binding from writing back, and
            // catNameTextBox_TextChanged applies edits instead.
            catBox.SelectedCategoryChanged += (sender, e) =>
            {
                catNameTextBox.DataBindings.Clear();
                catNameTextBox.DataBindings.Add("Text", catBox.SelectedCategory, "Name", false, DataSourceUpdateMode.Never);
                PopulateCategoryOutputComboBox();
                catHotKeyTextBox.Text = catBox.SelectedCategory.Hotkey.ToString();
            };
            inputBox.SelectedInputChanged += (sender, e) =>
            {
                var input = inputBox.SelectedInput;
                // Combo item 0 is "Default"; otherwise the category's Index is used as the combo
                // index, which inputPathDestinationDropDown_SelectedIndexChanged maps back with
                // SelectedIndex - 1. The round trip holds only while Index is the category's
                // 1-based position, e.g. B with Index 2 gives item 2, which reads back
                // Categories[1] = B.
                if (input.CategoryId == null)
                {
                    inputPathDestinationComboBox.SelectedIndex = 0;
                }
                else
                {
                    var category = settings.Categories.Where(x => x.Id == input.CategoryId).First();
                    inputPathDestinationComboBox.SelectedIndex = category.Index;
                }
                ToggleInputDestinationComboBox();
            };
            // Every Output is recreated with ids 1..value, so each category's Output reference is
            // reassigned even when its id is kept. Going from 4 to 2, a category on output 3 moves
            // to output 1, and one on output 2 keeps id 2 but gets the new object.
            numericOutputs.ValueChanged += (sender, e) =>
            {
                settings.Outputs.Clear();
                var value = (int)numericOutputs.Value;
                for (int i = 0; i < value; i++)
                {
                    settings.Outputs.Add(new Output(i + 1, settings));
                }
                // A single output leaves nothing to choose, so the category output box is
                // disabled.
                catOutputComboBox.Enabled = value > 1;

                foreach (var cat in settings.Categories)
                {
                    if (cat.OutputId > value)
                    {
                        cat.OutputId = 1;
                        cat.Output = settings.Outputs.First(x => x.Id == 1);
                    }
                    else
                        cat.Output = settings.Outputs.Where(x => x.Id == cat.OutputId).FirstOrDefault();
                }
                settings.NumberOfOutputs = value;
                settings.WriteToDisk();
                PopulateCategoryOutputComboBox();
            };
        }

        private void ToggleInputDestinationComboBox()
        {
            if (inputBox.SelectedInput != null)
                inputPathDestinationComboBox.Enabled = true;
            else
                inputPathDestinationComboBox.Enabled = false;
        }

        /// <summary>
        /// Keeps the category count between 1 and 6: Add is disabled at 6 and Remove at 1.
        /// </summary>
        private void ToggleCategoryAddRemove()
        {
            categoryAddButton.Enabled = settings.Categories.Count < 6;
            categoryRemoveButton.Enabled = settings.Categories.Count > 1;
        }

        /// <summary>
        /// Cancelling the dialog changes nothing and skips the write. A folder already watched,
        /// compared by exact string, shows a message and is not added.
        /// </summary>
        private void inputAddButton_Click(object sender, EventArgs e)
        {
            using (var inputPathBrowser = new FolderBrowserDialog())
            {
                if (inputPathBrowser.ShowDialog() == DialogResult.OK)
                {
                    foreach (var path in settings.ReplayWatcherPaths)
                    {
                        if (inputPathBrowser.SelectedPath == path.Path)
                        {
                            MessageBox.Show("Monitoring path already exists.");
                            return;
                        }
                    }
                    settings.ReplayWatcherPaths.Add(new InputPath() { Path = inputPathBrowser.SelectedPath });
                    settings.WriteToDisk();
                }
            }
        }

        private void inputRemoveButton_Click(object sender, EventArgs e)
        {
            settings.ReplayWatcherPaths.Remove(inputBox.SelectedInput);
            settings.WriteToDisk();
        }

        /// <summary>
        /// Item 0 is always "Default", so item i &gt; 0 stands for Categories[i - 1]; the labels
        /// show each category's Index and Name.
        /// </summary>
        private void PopulateInputPathDestinationComboBox()
        {
            inputPathDestinationComboBox.Items.Clear();
            inputPathDestinationComboBox.Items.Add("Default");

            foreach (var category in settings.Categories)
            {
                inputPathDestinationComboBox.Items.Add(string.Format("{0} - {1}", category.Index, category.Name));
            }
        }

        /// <summary>
        /// Index 0, or -1 after the items are cleared, leaves category null and sets the input back
        /// to the default destination; settings are written in every case.
        /// </summary>
        private void inputPathDestinationDropDown_SelectedIndexChanged(object sender, EventArgs e)
        {
            var input = inputBox.SelectedInput;
            Category category = null;
            if (inputPathDestinationComboBox.SelectedIndex > 0)
                category = settings.Categories[inputPathDestinationComboBox.SelectedIndex - 1];

            if (category != null)
            {
                if(input.CategoryId != category.Id)
                {
                    input.CategoryId = category.Id;
                }
            }
            else
                input.CategoryId = null;
            settings.WriteToDisk();
        }

        /// <summary>
        /// Items are the output ids in list order (1..N), so the selection index is OutputId - 1,
        /// e.g. OutputId 3 selects index 2. Setting it raises
        /// catOutputComboBox_SelectedIndexChanged.
        /// </summary>
        private void PopulateCategoryOutputComboBox()
        {
            catOutputComboBox.Items.Clear();

            foreach (var output in settings.Outputs)
            {
                catOutputComboBox.Items.Add(output.Id);
            }
            catOutputComboBox.SelectedIndex = catBox.SelectedCategory.OutputId - 1; //Subtract one to account for first output being 1
        }

        /// <summary>
        /// New categories get a fresh Guid, the name "Clips" and output 1; adding raises
        /// CollectionChanged, which refreshes the Add/Remove buttons and the destination combo.
        /// </summary>
        private void categoryAddButton_Click(object sender, EventArgs e)
        {
            var output1 = settings.FindOutput(1);
            settings.Categories.Add(new Category()
            {
                Id = Guid.NewGuid(),
                Name = "Clips",
                Output = output1,
                ParentList = settings.Categories
            });
            settings.WriteToDisk();
        }

        /// <summary>
        /// The selection returns to index 0 and settings are written whether or not the removal was
        /// confirmed.
        /// </summary>
        private void categoryRemoveButton_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(string.Format("Remove category \"{0} - {1}\"?", catBox.SelectedCategory.Index, catBox.SelectedCategory.Name), "", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                settings.Categories.Remove(catBox.SelectedCategory);
            }
            catBox.SelectedIndex = 0;
            settings.WriteToDisk();
        }

        /// <summary>
        /// The comparison makes the binding's own push of the name, on selection change, a no-op; a
        /// real edit renames and repopulates the list so it shows the new name.
        /// </summary>
        private void catNameTextBox_TextChanged(object sender, EventArgs e)
        {
            if (catBox.SelectedCategory.Name != catNameTextBox.Text)
            {
                catBox.SelectedCategory.Name = catNameTextBox.Text;
                catBox.Populate();
            }
        }

        /// <summary>
        /// SelectedIndex + 1 is the output id. When it changes, both the old and the new Output are
        /// reset before the category is reassigned; re-selecting the same output only writes to
        /// disk.
        /// </summary>
        private void catOutputComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            var selectedCategory = catBox.SelectedCategory;
            var newOutput = settings.FindOutput(catOutputComboBox.SelectedIndex + 1);
            if (selectedCategory.Output != newOutput)
            {
                newOutput.Reset();
                selectedCategory.Output.Reset();
                selectedCategory.Output = newOutput;
            }

            settings.WriteToDisk();
        }

        #region Keyboard handlers
        /// <summary>
        /// The box is ReadOnly, so keystrokes insert no text; it only shows the combination being
        /// pressed.
        /// </summary>
        private void categoryHotKeyTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            catHotKeyTextBox.Text = new KeysConverter().ConvertToString(e.KeyData);
        }
        private void catHotKeyTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            // A modifier released after its combination commits nothing, so the combination stays.
            if (e.KeyCode == Keys.ControlKey || e.KeyCode == Keys.ShiftKey || e.KeyCode == Keys.Menu)
                return;
            // Only other categories are checked, so re-entering the selected category's own hotkey
            // is not a conflict; a clash sets that category's hotkey to None instead of assigning
            // it.
            foreach (var cat in settings.Categories)
            {
                if (cat.Hotkey == e.KeyData && cat != catBox.SelectedCategory)
                {
                    MessageBox.Show("Selected hotkey is already in use.");
                    catHotKeyTextBox.Text = "None";
                    catBox.SelectedCategory.Hotkey = Keys.None;
                    return;
                }
            }
            catBox.SelectedCategory.Hotkey = e.KeyData;
        }
        #endregion

        /// <summary>
        /// One checkbox state drives the stored flag and enables both the path label and the Browse
        /// button.
        /// </summary>
        private void customAudioCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            settings.CustomAudioEnabled = customAudioPathLabel.Enabled = customAudioPathButton.Enabled = customAudioCheckBox.Checked;
            settings.WriteToDisk();
        }

        /// <summary>
        /// Cancelling keeps the previous path, but settings are still written.
        /// </summary>
        private void customAudioPathButton_Click(object sender, EventArgs e)
        {
            using (var openFileDialog = new OpenFileDialog())
            {
                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    settings.CustomAudioPath = customAudioPathLabel.Text = openFileDialog.FileName;
                }
            }
            settings.WriteToDisk();
        }

        private void aboutButton_Click(object sender, EventArgs e)
        {
            using (var aboutForm = new FormAbout()) aboutForm.ShowDialog();
        }

        /// <summary>
        /// The checkbox is hidden in the designer, yet its value is still loaded and saved.
        /// </summary>
        private void editorAutoplayCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            settings.EditorAutoplay = editorAutoplayCheckBox.Checked;
            settings.WriteToDisk();
        }

        /// <summary>
        /// Every OBS input follows the checkbox. Connect is enabled only when enabling while not
        /// connected, and disabling disconnects.
        /// </summary>
        private void obsEnableCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            var obsWebsocket = settings.ObsWebsocket;
            obsWebsocket.Enabled = obsAddressLabel.Enabled = obsAddressTextBox.Enabled = obsPortLabel.Enabled = obsPortNumericUpDown.Enabled = 
                obsPasswordLabel.Enabled = obsPasswordTextBox.Enabled = obsReplaySceneLabel.Enabled = obsReplaySceneTextBox.Enabled = 
                obsEnableCheckBox.Checked;

            if (settings.ObsWebsocket.Enabled && !settings.Obs.IsConnected)
                obsConnectButton.Enabled = true;
            if (!settings.ObsWebsocket.Enabled)
                settings.Obs.Disconnect();

            settings.WriteToDisk();
        }

        private void obsConnectButton_Click(object sender, EventArgs e)
        {
            settings.TryObsConnect();
        }

        /// <summary>
        /// Address, port and password edits re-enable Connect so new parameters can be tried; these
        /// handlers do not write to disk.
        /// </summary>
        private void obsAddressTextBox_TextChanged(object sender, EventArgs e)
        {
            settings.ObsWebsocket.Address = obsAddressTextBox.Text;
            obsConnectButton.Enabled = true;
        }

        private void obsPortNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            settings.ObsWebsocket.Port = (int)obsPortNumericUpDown.Value;
            obsConnectButton.Enabled = true;
        }

        private void obsPasswordTextBox_TextChanged(object sender, EventArgs e)
        {
            settings.ObsWebsocket.Password = obsPasswordTextBox.Text;
            obsConnectButton.Enabled = true;
        }

        /// <summary>
        /// Unlike the connection fields, the scene name does not re-enable Connect.
        /// </summary>
        private void obsReplaySceneTextBox_TextChanged(object sender, EventArgs e)
        {
            settings.ObsWebsocket.ReplaySceneName = obsReplaySceneTextBox.Text;
        }

        private void hotkeysButton_Click(object sender, EventArgs e)
        {
            hotkeysPanel.Visible = !hotkeysPanel.Visible;
        }

        /// <summary>
        /// InitializeComponent never assigns components, so it stays null and only base.Dispose
        /// does work.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Creates and lays out the controls, batching layout between SuspendLayout and
        /// ResumeLayout. It wires the click and change handlers for most controls, while
        /// nvencCheckBox, slowSpeedComboBox and numericOutputs get theirs in AddHandlers.
        /// numericOutputs is limited to 1..6, and the OBS port starts at 4444.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.slowSpeedComboBox = new System.Windows.Forms.ComboBox();
            this.customAudioPathButton = new System.Windows.Forms.Button();
            this.customAudioPathLabel = new System.Windows.Forms.Label();
            this.customAudioCheckBox = new System.Windows.Forms.CheckBox();
            this.nvencCheckBox = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.numericOutputs = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.inputRemoveButton = new System.Windows.Forms.Button();
            this.inputAddButton = new System.Windows.Forms.Button();
            this.inputPathDestinationComboBox = new System.Windows.Forms.ComboBox();
            this.categoryRemoveButton = new System.Windows.Forms.Button();
            this.categoryAddButton = new System.Windows.Forms.Button();
            this.catHotKeyTextBox = new System.Windows.Forms.TextBox();
            this.catNameTextBox = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.catOutputComboBox = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.catNameLabel = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.aboutButton = new System.Windows.Forms.Button();
            this.editorAutoplayCheckBox = new System.Windows.Forms.CheckBox();
            this.obsEnableCheckBox = new System.Windows.Forms.CheckBox();
            this.obsAddressTextBox = new System.Windows.Forms.TextBox();
            this.obsPasswordTextBox = new System.Windows.Forms.TextBox();
            this.obsAddressLabel = new System.Windows.Forms.Label();
            this.obsPasswordLabel = new System.Windows.Forms.Label();
            this.obsPortLabel = new System.Windows.Forms.Label();
            this.obsPortNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.obsReplaySceneLabel = new System.Windows.Forms.Label();
            this.obsReplaySceneTextBox = new System.Windows.Forms.TextBox();
            this.obsConnectButton = new System.Windows.Forms.Button();
            this.hotkeysButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.numericOutputs)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.obsPortNumericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.White;
            this.label1.Location = new System.Drawing.Point(281, 210);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(129, 13);
            this.label1.TabIndex = 25;
            this.label1.Text = "Slow mode video speed";
            // 
            // slowSpeedComboBox
            // 
            this.slowSpeedComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.slowSpeedComboBox.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.slowSpeedComboBox.FormattingEnabled = true;
            this.slowSpeedComboBox.Location = new System.Drawing.Point(416, 207);
            this.slowSpeedComboBox.Name = "slowSpeedComboBox";
            this.slowSpeedComboBox.Size = new System.Drawing.Size(55, 21);
            this.slowSpeedComboBox.TabIndex = 24;
            // 
            // customAudioPathButton
            // 
            this.customAudioPathButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(88)))), ((int)(((byte)(87)))), ((int)(((byte)(88)))));
            this.customAudioPathButton.FlatAppearance.BorderSize = 0;
            this.customAudioPathButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.customAudioPathButton.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.customAudioPathButton.ForeColor = System.Drawing.Color.White;
            this.customAudioPathButton.Location = new System.Drawing.Point(66, 262);
            this.customAudioPathButton.Name = "customAudioPathButton";
            this.customAudioPathButton.Size = new System.Drawing.Size(60, 23);
            this.customAudioPathButton.TabIndex = 23;
            this.customAudioPathButton.Text = "Browse";
            this.customAudioPathButton.UseVisualStyleBackColor = false;
            this.customAudioPathButton.Click += new System.EventHandler(this.customAudioPathButton_Click);
            // 
            // customAudioPathLabel
            // 
            this.customAudioPathLabel.AutoSize = true;
            this.customAudioPathLabel.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.customAudioPathLabel.ForeColor = System.Drawing.Color.White;
            this.customAudioPathLabel.Location = new System.Drawing.Point(132, 267);
            this.customAudioPathLabel.Name = "customAudioPathLabel";
            this.customAudioPathLabel.Size = new System.Drawing.Size(80, 13);
            this.customAudioPathLabel.TabIndex = 22;
            this.customAudioPathLabel.Text = "None selected";
            // 
            // customAudioCheckBox
            // 
            this.customAudioCheckBox.AutoSize = true;
            this.customAudioCheckBox.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.customAudioCheckBox.ForeColor = System.Drawing.Color.White;
            this.customAudioCheckBox.Location = new System.Drawing.Point(66, 239);
            this.customAudioCheckBox.Name = "customAudioCheckBox";
            this.customAudioCheckBox.Size = new System.Drawing.Size(162, 17);
            this.customAudioCheckBox.TabIndex = 21;
            this.customAudioCheckBox.Text = "Enable custom audio track";
            this.customAudioCheckBox.UseVisualStyleBackColor = true;
            this.customAudioCheckBox.CheckedChanged += new System.EventHandler(this.customAudioCheckBox_CheckedChanged);
            // 
            // nvencCheckBox
            // 
            this.nvencCheckBox.AutoSize = true;
            this.nvencCheckBox.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.nvencCheckBox.ForeColor = System.Drawing.Color.White;
            this.nvencCheckBox.Location = new System.Drawing.Point(66, 211);
            this.nvencCheckBox.Name = "nvencCheckBox";
            this.nvencCheckBox.Size = new System.Drawing.Size(154, 17);
            this.nvencCheckBox.TabIndex = 20;
            this.nvencCheckBox.Text = "Use NVENC for encoding";
            this.nvencCheckBox.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = System.Drawing.Color.White;
            this.label2.Location = new System.Drawing.Point(296, 239);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(133, 13);
            this.label2.TabIndex = 18;
            this.label2.Text = "Number of output paths";
            // 
            // numericOutputs
            // 
            this.numericOutputs.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numericOutputs.Location = new System.Drawing.Point(434, 235);
            this.numericOutputs.Maximum = new decimal(new int[] {
            6,
            0,
            0,
            0});
            this.numericOutputs.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericOutputs.Name = "numericOutputs";
            this.numericOutputs.Size = new System.Drawing.Size(37, 22);
            this.numericOutputs.TabIndex = 17;
            this.numericOutputs.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.ForeColor = System.Drawing.Color.White;
            this.label3.Location = new System.Drawing.Point(67, 20);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(134, 13);
            this.label3.TabIndex = 29;
            this.label3.Text = "Replay monitoring paths";
            // 
            // inputRemoveButton
            // 
            this.inputRemoveButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(88)))), ((int)(((byte)(87)))), ((int)(((byte)(88)))));
            this.inputRemoveButton.FlatAppearance.BorderSize = 0;
            this.inputRemoveButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.inputRemoveButton.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.inputRemoveButton.ForeColor = System.Drawing.Color.White;
            this.inputRemoveButton.Location = new System.Drawing.Point(72, 141);
            this.inputRemoveButton.Name = "inputRemoveButton";
            this.inputRemoveButton.Size = new System.Drawing.Size(60, 23);
            this.inputRemoveButton.TabIndex = 27;
            this.inputRemoveButton.Text = "Remove";
            this.inputRemoveButton.UseVisualStyleBackColor = false;
            this.inputRemoveButton.Click += new System.EventHandler(this.inputRemoveButton_Click);
            // 
            // inputAddButton
            // 
            this.inputAddButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(88)))), ((int)(((byte)(87)))), ((int)(((byte)(88)))));
            this.inputAddButton.FlatAppearance.BorderSize = 0;
            this.inputAddButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.inputAddButton.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.inputAddButton.ForeColor = System.Drawing.Color.White;
            this.inputAddButton.Location = new System.Drawing.Point(138, 141);
            this.inputAddButton.Name = "inputAddButton";
            this.inputAddButton.Size = new System.Drawing.Size(60, 23);
            this.inputAddButton.TabIndex = 26;
            this.inputAddButton.Text = "Add";
            this.inputAddButton.UseVisualStyleBackColor = false;
            this.inputAddButton.Click += new System.EventHandler(this.inputAddButton_Click);
            // 
            // inputPathDestinationComboBox
            // 
            this.inputPathDestinationComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.inputPathDestinationComboBox.Enabled = false;
            this.inputPathDestinationComboBox.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.inputPathDestinationComboBox.FormattingEnabled = true;
            this.inputPathDestinationComboBox.Location = new System.Drawing.Point(72, 170);
            this.inputPathDestinationComboBox.Name = "inputPathDestinationComboBox";
            this.inputPathDestinationComboBox.Size = new System.Drawing.Size(126, 21);
            this.inputPathDestinationComboBox.TabIndex = 31;
            this.inputPathDestinationComboBox.SelectedIndexChanged += new System.EventHandler(this.inputPathDestinationDropDown_SelectedIndexChanged);
            // 
            // categoryRemoveButton
            // 
            this.categoryRemoveButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(88)))), ((int)(((byte)(87)))), ((int)(((byte)(88)))));
            this.categoryRemoveButton.FlatAppearance.BorderSize = 0;
            this.categoryRemoveButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.categoryRemoveButton.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.categoryRemoveButton.ForeColor = System.Drawing.Color.White;
            this.categoryRemoveButton.Location = new System.Drawing.Point(253, 141);
            this.categoryRemoveButton.Name = "categoryRemoveButton";
            this.categoryRemoveButton.Size = new System.Drawing.Size(60, 23);
            this.categoryRemoveButton.TabIndex = 34;
            this.categoryRemoveButton.Text = "Remove";
            this.categoryRemoveButton.UseVisualStyleBackColor = false;
            this.categoryRemoveButton.Click += new System.EventHandler(this.categoryRemoveButton_Click);
            // 
            // categoryAddButton
            // 
            this.categoryAddButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(88)))), ((int)(((byte)(87)))), ((int)(((byte)(88)))));
            this.categoryAddButton.FlatAppearance.BorderSize = 0;
            this.categoryAddButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.categoryAddButton.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.categoryAddButton.ForeColor = System.Drawing.Color.White;
            this.categoryAddButton.Location = new System.Drawing.Point(319, 141);
            this.categoryAddButton.Name = "categoryAddButton";
            this.categoryAddButton.Size = new System.Drawing.Size(60, 23);
            this.categoryAddButton.TabIndex = 33;
            this.categoryAddButton.Text = "Add";
            this.categoryAddButton.UseVisualStyleBackColor = false;
            this.categoryAddButton.Click += new System.EventHandler(this.categoryAddButton_Click);
            // 
            // catHotKeyTextBox
            // 
            this.catHotKeyTextBox.Location = new System.Drawing.Point(388, 128);
            this.catHotKeyTextBox.Name = "catHotKeyTextBox";
            this.catHotKeyTextBox.ReadOnly = true;
            this.catHotKeyTextBox.Size = new System.Drawing.Size(76, 20);
            this.catHotKeyTextBox.TabIndex = 35;
            this.catHotKeyTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.categoryHotKeyTextBox_KeyDown);
            this.catHotKeyTextBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.catHotKeyTextBox_KeyUp);
            // 
            // catNameTextBox
            // 
            this.catNameTextBox.Location = new System.Drawing.Point(388, 44);
            this.catNameTextBox.Name = "catNameTextBox";
            this.catNameTextBox.Size = new System.Drawing.Size(76, 20);
            this.catNameTextBox.TabIndex = 36;
            this.catNameTextBox.TextChanged += new System.EventHandler(this.catNameTextBox_TextChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.ForeColor = System.Drawing.Color.White;
            this.label4.Location = new System.Drawing.Point(385, 112);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(79, 13);
            this.label4.TabIndex = 37;
            this.label4.Text = "Global hotkey";
            // 
            // catOutputComboBox
            // 
            this.catOutputComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.catOutputComboBox.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.catOutputComboBox.FormattingEnabled = true;
            this.catOutputComboBox.Location = new System.Drawing.Point(388, 85);
            this.catOutputComboBox.Name = "catOutputComboBox";
            this.catOutputComboBox.Size = new System.Drawing.Size(42, 21);
            this.catOutputComboBox.TabIndex = 38;
            this.catOutputComboBox.SelectedIndexChanged += new System.EventHandler(this.catOutputComboBox_SelectedIndexChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.ForeColor = System.Drawing.Color.White;
            this.label5.Location = new System.Drawing.Point(385, 69);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(45, 13);
            this.label5.TabIndex = 39;
            this.label5.Text = "Output";
            // 
            // catNameLabel
            // 
            this.catNameLabel.AutoSize = true;
            this.catNameLabel.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.catNameLabel.ForeColor = System.Drawing.Color.White;
            this.catNameLabel.Location = new System.Drawing.Point(385, 28);
            this.catNameLabel.Name = "catNameLabel";
            this.catNameLabel.Size = new System.Drawing.Size(34, 13);
            this.catNameLabel.TabIndex = 40;
            this.catNameLabel.Text = "Label";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label6.ForeColor = System.Drawing.Color.White;
            this.label6.Location = new System.Drawing.Point(248, 20);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(62, 13);
            this.label6.TabIndex = 41;
            this.label6.Text = "Categories";
            // 
            // aboutButton
            // 
            this.aboutButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.aboutButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(88)))), ((int)(((byte)(87)))), ((int)(((byte)(88)))));
            this.aboutButton.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.aboutButton.FlatAppearance.BorderSize = 0;
            this.aboutButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.aboutButton.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.aboutButton.ForeColor = System.Drawing.Color.White;
            this.aboutButton.Location = new System.Drawing.Point(491, 0);
            this.aboutButton.Name = "aboutButton";
            this.aboutButton.Size = new System.Drawing.Size(75, 35);
            this.aboutButton.TabIndex = 42;
            this.aboutButton.Text = "About";
            this.aboutButton.UseVisualStyleBackColor = false;
            this.aboutButton.Click += new System.EventHandler(this.aboutButton_Click);
            // 
            // editorAutoplayCheckBox
            // 
            this.editorAutoplayCheckBox.AutoSize = true;
            this.editorAutoplayCheckBox.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.editorAutoplayCheckBox.ForeColor = System.Drawing.Color.White;
            this.editorAutoplayCheckBox.Location = new System.Drawing.Point(337, 271);
            this.editorAutoplayCheckBox.Name = "editorAutoplayCheckBox";
            this.editorAutoplayCheckBox.Size = new System.Drawing.Size(176, 17);
            this.editorAutoplayCheckBox.TabIndex = 43;
            this.editorAutoplayCheckBox.Text = "(Editor) Autoplay clip on load";
            this.editorAutoplayCheckBox.UseVisualStyleBackColor = true;
            this.editorAutoplayCheckBox.Visible = false;
            this.editorAutoplayCheckBox.CheckedChanged += new System.EventHandler(this.editorAutoplayCheckBox_CheckedChanged);
            // 
            // obsEnableCheckBox
            // 
            this.obsEnableCheckBox.AutoSize = true;
            this.obsEnableCheckBox.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.obsEnableCheckBox.ForeColor = System.Drawing.Color.White;
            this.obsEnableCheckBox.Location = new System.Drawing.Point(66, 307);
            this.obsEnableCheckBox.Name = "obsEnableCheckBox";
            this.obsEnableCheckBox.Size = new System.Drawing.Size(233, 17);
            this.obsEnableCheckBox.TabIndex = 44;
            this.obsEnableCheckBox.Text = "Enable OBS Websocket automatic replay";
            this.obsEnableCheckBox.UseVisualStyleBackColor = true;
            this.obsEnableCheckBox.CheckedChanged += new System.EventHandler(this.obsEnableCheckBox_CheckedChanged);
            // 
            // obsAddressTextBox
            // 
            this.obsAddressTextBox.Location = new System.Drawing.Point(91, 336);
            this.obsAddressTextBox.Name = "obsAddressTextBox";
            this.obsAddressTextBox.Size = new System.Drawing.Size(66, 20);
            this.obsAddressTextBox.TabIndex = 45;
            this.obsAddressTextBox.Text = "127.0.0.1";
            this.obsAddressTextBox.TextChanged += new System.EventHandler(this.obsAddressTextBox_TextChanged);
            // 
            // obsPasswordTextBox
            // 
            this.obsPasswordTextBox.Location = new System.Drawing.Point(319, 336);
            this.obsPasswordTextBox.Name = "obsPasswordTextBox";
            this.obsPasswordTextBox.Size = new System.Drawing.Size(69, 20);
            this.obsPasswordTextBox.TabIndex = 46;
            this.obsPasswordTextBox.TextChanged += new System.EventHandler(this.obsPasswordTextBox_TextChanged);
            // 
            // obsAddressLabel
            // 
            this.obsAddressLabel.AutoSize = true;
            this.obsAddressLabel.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.obsAddressLabel.ForeColor = System.Drawing.Color.White;
            this.obsAddressLabel.Location = new System.Drawing.Point(40, 339);
            this.obsAddressLabel.Name = "obsAddressLabel";
            this.obsAddressLabel.Size = new System.Drawing.Size(48, 13);
            this.obsAddressLabel.TabIndex = 47;
            this.obsAddressLabel.Text = "Address";
            // 
            // obsPasswordLabel
            // 
            this.obsPasswordLabel.AutoSize = true;
            this.obsPasswordLabel.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.obsPasswordLabel.ForeColor = System.Drawing.Color.White;
            this.obsPasswordLabel.Location = new System.Drawing.Point(260, 339);
            this.obsPasswordLabel.Name = "obsPasswordLabel";
            this.obsPasswordLabel.Size = new System.Drawing.Size(56, 13);
            this.obsPasswordLabel.TabIndex = 48;
            this.obsPasswordLabel.Text = "Password";
            // 
            // obsPortLabel
            // 
            this.obsPortLabel.AutoSize = true;
            this.obsPortLabel.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.obsPortLabel.ForeColor = System.Drawing.Color.White;
            this.obsPortLabel.Location = new System.Drawing.Point(166, 339);
            this.obsPortLabel.Name = "obsPortLabel";
            this.obsPortLabel.Size = new System.Drawing.Size(28, 13);
            this.obsPortLabel.TabIndex = 50;
            this.obsPortLabel.Text = "Port";
            // 
            // obsPortNumericUpDown
            // 
            this.obsPortNumericUpDown.Location = new System.Drawing.Point(198, 336);
            this.obsPortNumericUpDown.Maximum = new decimal(new int[] {
            99999,
            0,
            0,
            0});
            this.obsPortNumericUpDown.Name = "obsPortNumericUpDown";
            this.obsPortNumericUpDown.Size = new System.Drawing.Size(54, 20);
            this.obsPortNumericUpDown.TabIndex = 51;
            this.obsPortNumericUpDown.Value = new decimal(new int[] {
            4444,
            0,
            0,
            0});
            this.obsPortNumericUpDown.ValueChanged += new System.EventHandler(this.obsPortNumericUpDown_ValueChanged);
            // 
            // obsReplaySceneLabel
            // 
            this.obsReplaySceneLabel.AutoSize = true;
            this.obsReplaySceneLabel.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.obsReplaySceneLabel.ForeColor = System.Drawing.Color.White;
            this.obsReplaySceneLabel.Location = new System.Drawing.Point(394, 339);
            this.obsReplaySceneLabel.Name = "obsReplaySceneLabel";
            this.obsReplaySceneLabel.Size = new System.Drawing.Size(74, 13);
            this.obsReplaySceneLabel.TabIndex = 53;
            this.obsReplaySceneLabel.Text = "Replay Scene";
            // 
            // obsReplaySceneTextBox
            // 
            this.obsReplaySceneTextBox.Location = new System.Drawing.Point(470, 335);
            this.obsReplaySceneTextBox.Name = "obsReplaySceneTextBox";
            this.obsReplaySceneTextBox.Size = new System.Drawing.Size(78, 20);
            this.obsReplaySceneTextBox.TabIndex = 52;
            this.obsReplaySceneTextBox.Text = "Replay";
            this.obsReplaySceneTextBox.TextChanged += new System.EventHandler(this.obsReplaySceneTextBox_TextChanged);
            // 
            // obsConnectButton
            // 
            this.obsConnectButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(88)))), ((int)(((byte)(87)))), ((int)(((byte)(88)))));
            this.obsConnectButton.Enabled = false;
            this.obsConnectButton.FlatAppearance.BorderSize = 0;
            this.obsConnectButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.obsConnectButton.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.obsConnectButton.ForeColor = System.Drawing.Color.White;
            this.obsConnectButton.Location = new System.Drawing.Point(305, 303);
            this.obsConnectButton.Name = "obsConnectButton";
            this.obsConnectButton.Size = new System.Drawing.Size(60, 23);
            this.obsConnectButton.TabIndex = 54;
            this.obsConnectButton.Text = "Connect";
            this.obsConnectButton.UseVisualStyleBackColor = false;
            this.obsConnectButton.Click += new System.EventHandler(this.obsConnectButton_Click);
            // 
            // hotkeysButton
            // 
            this.hotkeysButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.hotkeysButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(88)))), ((int)(((byte)(87)))), ((int)(((byte)(88)))));
            this.hotkeysButton.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.hotkeysButton.FlatAppearance.BorderSize = 0;
            this.hotkeysButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.hotkeysButton.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.hotkeysButton.ForeColor = System.Drawing.Color.White;
            this.hotkeysButton.Location = new System.Drawing.Point(491, 36);
            this.hotkeysButton.Name = "hotkeysButton";
            this.hotkeysButton.Size = new System.Drawing.Size(75, 35);
            this.hotkeysButton.TabIndex = 55;
            this.hotkeysButton.Text = "Hotkeys";
            this.hotkeysButton.UseVisualStyleBackColor = false;
            this.hotkeysButton.Click += new System.EventHandler(this.hotkeysButton_Click);
            // 
            // SettingsPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(67)))), ((int)(((byte)(68)))));
            this.Controls.Add(this.hotkeysButton);
            this.Controls.Add(this.obsConnectButton);
            this.Controls.Add(this.obsReplaySceneLabel);
            this.Controls.Add(this.obsReplaySceneTextBox);
            this.Controls.Add(this.obsPortNumericUpDown);
            this.Controls.Add(this.obsPortLabel);
            this.Controls.Add(this.obsPasswordLabel);
            this.Controls.Add(this.obsAddressLabel);
            this.Controls.Add(this.obsPasswordTextBox);
            this.Controls.Add(this.obsAddressTextBox);
            this.Controls.Add(this.obsEnableCheckBox);
            this.Controls.Add(this.editorAutoplayCheckBox);
            this.Controls.Add(this.aboutButton);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.catNameLabel);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.catOutputComboBox);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.catNameTextBox);
            this.Controls.Add(this.catHotKeyTextBox);
            this.Controls.Add(this.categoryRemoveButton);
            this.Controls.Add(this.categoryAddButton);
            this.Controls.Add(this.inputPathDestinationComboBox);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.inputRemoveButton);
            this.Controls.Add(this.inputAddButton);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.slowSpeedComboBox);
            this.Controls.Add(this.customAudioPathButton);
            this.Controls.Add(this.customAudioPathLabel);
            this.Controls.Add(this.customAudioCheckBox);
            this.Controls.Add(this.nvencCheckBox);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.numericOutputs);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "SettingsPanel";
            this.Size = new System.Drawing.Size(566, 394);
            ((System.ComponentModel.ISupportInitialize)(this.numericOutputs)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.obsPortNumericUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
