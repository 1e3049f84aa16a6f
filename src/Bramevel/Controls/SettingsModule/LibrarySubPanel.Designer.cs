namespace Bramevel.Controls.SettingsModule
{
    partial class LibrarySubPanel
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.hoverPreviewCheckBox = new System.Windows.Forms.CheckBox();
            this.label6 = new System.Windows.Forms.Label();
            this.addLibraryTabButton = new System.Windows.Forms.Button();
            this.libraryTabsPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.replayWatchersPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.addReplayWatcherButton = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.tagsPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.label2 = new System.Windows.Forms.Label();
            this.addTagButton = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.copyImportedFilesCheckBox = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // hoverPreviewCheckBox
            // 
            this.hoverPreviewCheckBox.AutoSize = true;
            this.hoverPreviewCheckBox.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.hoverPreviewCheckBox.ForeColor = System.Drawing.Color.White;
            this.hoverPreviewCheckBox.Location = new System.Drawing.Point(49, 181);
            this.hoverPreviewCheckBox.Name = "hoverPreviewCheckBox";
            this.hoverPreviewCheckBox.Size = new System.Drawing.Size(178, 17);
            this.hoverPreviewCheckBox.TabIndex = 0;
            this.hoverPreviewCheckBox.Text = "Show video preview on hover";
            this.hoverPreviewCheckBox.UseVisualStyleBackColor = true;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label6.ForeColor = System.Drawing.Color.White;
            this.label6.Location = new System.Drawing.Point(30, 27);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(66, 13);
            this.label6.TabIndex = 42;
            this.label6.Text = "Library tabs";
            // 
            // addLibraryTabButton
            // 
            this.addLibraryTabButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(88)))), ((int)(((byte)(87)))), ((int)(((byte)(88)))));
            this.addLibraryTabButton.FlatAppearance.BorderSize = 0;
            this.addLibraryTabButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.addLibraryTabButton.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.addLibraryTabButton.ForeColor = System.Drawing.Color.White;
            this.addLibraryTabButton.Location = new System.Drawing.Point(33, 147);
            this.addLibraryTabButton.Name = "addLibraryTabButton";
            this.addLibraryTabButton.Size = new System.Drawing.Size(60, 24);
            this.addLibraryTabButton.TabIndex = 43;
            this.addLibraryTabButton.Text = "+Tab";
            this.addLibraryTabButton.UseVisualStyleBackColor = false;
            // 
            // libraryTabsPanel
            // 
            this.libraryTabsPanel.AutoScroll = true;
            this.libraryTabsPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(78)))), ((int)(((byte)(77)))), ((int)(((byte)(78)))));
            this.libraryTabsPanel.Location = new System.Drawing.Point(33, 43);
            this.libraryTabsPanel.Name = "libraryTabsPanel";
            this.libraryTabsPanel.Size = new System.Drawing.Size(206, 98);
            this.libraryTabsPanel.TabIndex = 44;
            this.libraryTabsPanel.Visible = false;
            // 
            // replayWatchersPanel
            // 
            this.replayWatchersPanel.AutoScroll = true;
            this.replayWatchersPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(78)))), ((int)(((byte)(77)))), ((int)(((byte)(78)))));
            this.replayWatchersPanel.Location = new System.Drawing.Point(33, 245);
            this.replayWatchersPanel.Name = "replayWatchersPanel";
            this.replayWatchersPanel.Size = new System.Drawing.Size(420, 98);
            this.replayWatchersPanel.TabIndex = 47;
            this.replayWatchersPanel.Visible = false;
            // 
            // addReplayWatcherButton
            // 
            this.addReplayWatcherButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(88)))), ((int)(((byte)(87)))), ((int)(((byte)(88)))));
            this.addReplayWatcherButton.FlatAppearance.BorderSize = 0;
            this.addReplayWatcherButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.addReplayWatcherButton.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.addReplayWatcherButton.ForeColor = System.Drawing.Color.White;
            this.addReplayWatcherButton.Location = new System.Drawing.Point(33, 349);
            this.addReplayWatcherButton.Name = "addReplayWatcherButton";
            this.addReplayWatcherButton.Size = new System.Drawing.Size(72, 24);
            this.addReplayWatcherButton.TabIndex = 46;
            this.addReplayWatcherButton.Text = "+Monitor";
            this.addReplayWatcherButton.UseVisualStyleBackColor = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.White;
            this.label1.Location = new System.Drawing.Point(30, 228);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(118, 13);
            this.label1.TabIndex = 45;
            this.label1.Text = "File monitoring paths";
            // 
            // tagsPanel
            // 
            this.tagsPanel.AutoScroll = true;
            this.tagsPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(78)))), ((int)(((byte)(77)))), ((int)(((byte)(78)))));
            this.tagsPanel.Location = new System.Drawing.Point(247, 43);
            this.tagsPanel.Name = "tagsPanel";
            this.tagsPanel.Size = new System.Drawing.Size(206, 98);
            this.tagsPanel.TabIndex = 45;
            this.tagsPanel.Visible = false;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = System.Drawing.Color.White;
            this.label2.Location = new System.Drawing.Point(245, 27);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(30, 13);
            this.label2.TabIndex = 48;
            this.label2.Text = "Tags";
            // 
            // addTagButton
            // 
            this.addTagButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(88)))), ((int)(((byte)(87)))), ((int)(((byte)(88)))));
            this.addTagButton.FlatAppearance.BorderSize = 0;
            this.addTagButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.addTagButton.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.addTagButton.ForeColor = System.Drawing.Color.White;
            this.addTagButton.Location = new System.Drawing.Point(248, 147);
            this.addTagButton.Name = "addTagButton";
            this.addTagButton.Size = new System.Drawing.Size(60, 24);
            this.addTagButton.TabIndex = 49;
            this.addTagButton.Text = "+Tag";
            this.addTagButton.UseVisualStyleBackColor = false;
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.ForeColor = System.Drawing.Color.White;
            this.label3.Location = new System.Drawing.Point(248, 346);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(205, 28);
            this.label3.TabIndex = 50;
            this.label3.Text = "Filenames generated by the OBS replay buffer must start with \"Replay\".";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // copyImportedFilesCheckBox
            // 
            this.copyImportedFilesCheckBox.AutoSize = true;
            this.copyImportedFilesCheckBox.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.copyImportedFilesCheckBox.ForeColor = System.Drawing.Color.White;
            this.copyImportedFilesCheckBox.Location = new System.Drawing.Point(49, 204);
            this.copyImportedFilesCheckBox.Name = "copyImportedFilesCheckBox";
            this.copyImportedFilesCheckBox.Size = new System.Drawing.Size(214, 17);
            this.copyImportedFilesCheckBox.TabIndex = 51;
            this.copyImportedFilesCheckBox.Text = "Copy imported files to clips directory";
            this.copyImportedFilesCheckBox.UseVisualStyleBackColor = true;
            // 
            // LibrarySubPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(67)))), ((int)(((byte)(68)))));
            this.Controls.Add(this.copyImportedFilesCheckBox);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.addTagButton);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.tagsPanel);
            this.Controls.Add(this.replayWatchersPanel);
            this.Controls.Add(this.addReplayWatcherButton);
            this.Controls.Add(this.libraryTabsPanel);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.addLibraryTabButton);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.hoverPreviewCheckBox);
            this.Name = "LibrarySubPanel";
            this.Size = new System.Drawing.Size(491, 394);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.CheckBox hoverPreviewCheckBox;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Button addLibraryTabButton;
        private System.Windows.Forms.FlowLayoutPanel libraryTabsPanel;
        private System.Windows.Forms.FlowLayoutPanel replayWatchersPanel;
        private System.Windows.Forms.Button addReplayWatcherButton;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.FlowLayoutPanel tagsPanel;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button addTagButton;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.CheckBox copyImportedFilesCheckBox;
    }
}
