using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq.Expressions;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Timers;
using System.Windows.Forms;
using Bramevel.Types;
using LibVLCSharp.Shared;
using ReactiveUI;

namespace Bramevel
{
    partial class EditorModule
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
            this.timelinePanel = new System.Windows.Forms.Panel();
            this.videoView1 = new LibVLCSharp.WinForms.VideoView();
            this.cursorPositionLabel = new System.Windows.Forms.Label();
            this.inLabel = new System.Windows.Forms.Label();
            this.clearButton = new System.Windows.Forms.Button();
            this.inButton = new System.Windows.Forms.Button();
            this.outButton = new System.Windows.Forms.Button();
            this.outLabel = new System.Windows.Forms.Label();
            this.playButton = new System.Windows.Forms.Button();
            this.nextFrameButton = new System.Windows.Forms.Button();
            this.gotoOutButton = new System.Windows.Forms.Button();
            this.gotoInButton = new System.Windows.Forms.Button();
            this.headerPanel = new System.Windows.Forms.Panel();
            this.nameLabel = new System.Windows.Forms.Label();
            this.orderLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.videoView1)).BeginInit();
            this.headerPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // timelinePanel
            // 
            this.timelinePanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(47)))), ((int)(((byte)(47)))), ((int)(((byte)(47)))));
            this.timelinePanel.Enabled = false;
            this.timelinePanel.Location = new System.Drawing.Point(2, 319);
            this.timelinePanel.Name = "timelinePanel";
            this.timelinePanel.Size = new System.Drawing.Size(512, 37);
            this.timelinePanel.TabIndex = 1;
            this.timelinePanel.MouseClick += new System.Windows.Forms.MouseEventHandler(this.timelinePanel_MouseClick);
            this.timelinePanel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.timelinePanel_MouseMove);
            // 
            // videoView1
            // 
            this.videoView1.BackColor = System.Drawing.Color.Black;
            this.videoView1.Location = new System.Drawing.Point(2, 31);
            this.videoView1.MediaPlayer = null;
            this.videoView1.Name = "videoView1";
            this.videoView1.Size = new System.Drawing.Size(512, 288);
            this.videoView1.TabIndex = 2;
            this.videoView1.Text = "videoView1";
            // 
            // cursorPositionLabel
            // 
            this.cursorPositionLabel.AutoSize = true;
            this.cursorPositionLabel.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cursorPositionLabel.ForeColor = System.Drawing.Color.White;
            this.cursorPositionLabel.Location = new System.Drawing.Point(80, 370);
            this.cursorPositionLabel.Name = "cursorPositionLabel";
            this.cursorPositionLabel.Size = new System.Drawing.Size(63, 17);
            this.cursorPositionLabel.TabIndex = 3;
            this.cursorPositionLabel.Text = "00:00.000";
            // 
            // inLabel
            // 
            this.inLabel.AutoSize = true;
            this.inLabel.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.inLabel.ForeColor = System.Drawing.Color.White;
            this.inLabel.Location = new System.Drawing.Point(434, 360);
            this.inLabel.Name = "inLabel";
            this.inLabel.Size = new System.Drawing.Size(80, 17);
            this.inLabel.TabIndex = 4;
            this.inLabel.Tag = "In";
            this.inLabel.Text = "In: 00:00.000";
            this.inLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // clearButton
            // 
            this.clearButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(88)))), ((int)(((byte)(87)))), ((int)(((byte)(88)))));
            this.clearButton.Enabled = false;
            this.clearButton.FlatAppearance.BorderSize = 0;
            this.clearButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.clearButton.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.clearButton.ForeColor = System.Drawing.Color.White;
            this.clearButton.Location = new System.Drawing.Point(2, 364);
            this.clearButton.Name = "clearButton";
            this.clearButton.Size = new System.Drawing.Size(60, 32);
            this.clearButton.TabIndex = 15;
            this.clearButton.Text = "Clear";
            this.clearButton.UseVisualStyleBackColor = false;
            this.clearButton.Click += new System.EventHandler(this.clearButton_Click);
            // 
            // inButton
            // 
            this.inButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(88)))), ((int)(((byte)(87)))), ((int)(((byte)(88)))));
            this.inButton.Enabled = false;
            this.inButton.FlatAppearance.BorderSize = 0;
            this.inButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.inButton.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.inButton.ForeColor = System.Drawing.Color.White;
            this.inButton.Location = new System.Drawing.Point(203, 362);
            this.inButton.Name = "inButton";
            this.inButton.Size = new System.Drawing.Size(35, 32);
            this.inButton.TabIndex = 16;
            this.inButton.Tag = "In";
            this.inButton.Text = "]";
            this.inButton.UseVisualStyleBackColor = false;
            this.inButton.Click += new System.EventHandler(this.inButton_Click);
            // 
            // outButton
            // 
            this.outButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(88)))), ((int)(((byte)(87)))), ((int)(((byte)(88)))));
            this.outButton.Enabled = false;
            this.outButton.FlatAppearance.BorderSize = 0;
            this.outButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.outButton.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.outButton.ForeColor = System.Drawing.Color.White;
            this.outButton.Location = new System.Drawing.Point(326, 362);
            this.outButton.Name = "outButton";
            this.outButton.Size = new System.Drawing.Size(35, 32);
            this.outButton.TabIndex = 18;
            this.outButton.Tag = "Out";
            this.outButton.Text = "[";
            this.outButton.UseVisualStyleBackColor = false;
            this.outButton.Click += new System.EventHandler(this.outButton_Click);
            // 
            // outLabel
            // 
            this.outLabel.AutoSize = true;
            this.outLabel.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.outLabel.ForeColor = System.Drawing.Color.White;
            this.outLabel.Location = new System.Drawing.Point(423, 377);
            this.outLabel.Name = "outLabel";
            this.outLabel.Size = new System.Drawing.Size(91, 17);
            this.outLabel.TabIndex = 4;
            this.outLabel.Tag = "Out";
            this.outLabel.Text = "Out: 00:00.000";
            this.outLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // playButton
            // 
            this.playButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(88)))), ((int)(((byte)(87)))), ((int)(((byte)(88)))));
            this.playButton.Enabled = false;
            this.playButton.FlatAppearance.BorderSize = 0;
            this.playButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.playButton.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.playButton.ForeColor = System.Drawing.Color.White;
            this.playButton.Location = new System.Drawing.Point(244, 362);
            this.playButton.Name = "playButton";
            this.playButton.Size = new System.Drawing.Size(35, 32);
            this.playButton.TabIndex = 20;
            this.playButton.Text = "▶️";
            this.playButton.UseVisualStyleBackColor = false;
            this.playButton.Click += new System.EventHandler(this.playButton_Click);
            // 
            // nextFrameButton
            // 
            this.nextFrameButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(88)))), ((int)(((byte)(87)))), ((int)(((byte)(88)))));
            this.nextFrameButton.Enabled = false;
            this.nextFrameButton.FlatAppearance.BorderSize = 0;
            this.nextFrameButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.nextFrameButton.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.nextFrameButton.ForeColor = System.Drawing.Color.White;
            this.nextFrameButton.Location = new System.Drawing.Point(285, 362);
            this.nextFrameButton.Name = "nextFrameButton";
            this.nextFrameButton.Size = new System.Drawing.Size(35, 32);
            this.nextFrameButton.TabIndex = 21;
            this.nextFrameButton.Text = "I▶️";
            this.nextFrameButton.UseVisualStyleBackColor = false;
            this.nextFrameButton.Click += new System.EventHandler(this.nextFrameButton_Click);
            // 
            // gotoOutButton
            // 
            this.gotoOutButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(88)))), ((int)(((byte)(87)))), ((int)(((byte)(88)))));
            this.gotoOutButton.Enabled = false;
            this.gotoOutButton.FlatAppearance.BorderSize = 0;
            this.gotoOutButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.gotoOutButton.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gotoOutButton.ForeColor = System.Drawing.Color.White;
            this.gotoOutButton.Location = new System.Drawing.Point(367, 362);
            this.gotoOutButton.Name = "gotoOutButton";
            this.gotoOutButton.Size = new System.Drawing.Size(35, 32);
            this.gotoOutButton.TabIndex = 22;
            this.gotoOutButton.Tag = "In";
            this.gotoOutButton.Text = "›[";
            this.gotoOutButton.UseVisualStyleBackColor = false;
            this.gotoOutButton.Click += new System.EventHandler(this.gotoOutButton_Click);
            // 
            // gotoInButton
            // 
            this.gotoInButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(88)))), ((int)(((byte)(87)))), ((int)(((byte)(88)))));
            this.gotoInButton.Enabled = false;
            this.gotoInButton.FlatAppearance.BorderSize = 0;
            this.gotoInButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.gotoInButton.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gotoInButton.ForeColor = System.Drawing.Color.White;
            this.gotoInButton.Location = new System.Drawing.Point(162, 362);
            this.gotoInButton.Name = "gotoInButton";
            this.gotoInButton.Size = new System.Drawing.Size(35, 32);
            this.gotoInButton.TabIndex = 23;
            this.gotoInButton.Tag = "In";
            this.gotoInButton.Text = "]‹";
            this.gotoInButton.UseVisualStyleBackColor = false;
            this.gotoInButton.Click += new System.EventHandler(this.gotoInButton_Click);
            // 
            // headerPanel
            // 
            this.headerPanel.Controls.Add(this.nameLabel);
            this.headerPanel.Controls.Add(this.orderLabel);
            this.headerPanel.Location = new System.Drawing.Point(2, 1);
            this.headerPanel.Name = "headerPanel";
            this.headerPanel.Size = new System.Drawing.Size(512, 30);
            this.headerPanel.TabIndex = 24;
            // 
            // nameLabel
            // 
            this.nameLabel.BackColor = System.Drawing.Color.DarkOrchid;
            this.nameLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.nameLabel.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.nameLabel.ForeColor = System.Drawing.Color.White;
            this.nameLabel.Location = new System.Drawing.Point(40, 0);
            this.nameLabel.Text = "<No clip loaded>";
            this.nameLabel.Name = "nameLabel";
            this.nameLabel.Size = new System.Drawing.Size(472, 30);
            this.nameLabel.TabIndex = 1;
            this.nameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.nameLabel.Click += new System.EventHandler(this.nameLabel_Click);
            // 
            // orderLabel
            // 
            this.orderLabel.BackColor = System.Drawing.Color.Indigo;
            this.orderLabel.Dock = System.Windows.Forms.DockStyle.Left;
            this.orderLabel.Font = new System.Drawing.Font("Segoe UI Semibold", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.orderLabel.ForeColor = System.Drawing.Color.White;
            this.orderLabel.Location = new System.Drawing.Point(0, 0);
            this.orderLabel.Name = "orderLabel";
            this.orderLabel.Size = new System.Drawing.Size(40, 30);
            this.orderLabel.TabIndex = 0;
            this.orderLabel.Text = "#";
            this.orderLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // EditorModule
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.headerPanel);
            this.Controls.Add(this.gotoInButton);
            this.Controls.Add(this.gotoOutButton);
            this.Controls.Add(this.outLabel);
            this.Controls.Add(this.inLabel);
            this.Controls.Add(this.nextFrameButton);
            this.Controls.Add(this.playButton);
            this.Controls.Add(this.outButton);
            this.Controls.Add(this.inButton);
            this.Controls.Add(this.clearButton);
            this.Controls.Add(this.cursorPositionLabel);
            this.Controls.Add(this.videoView1);
            this.Controls.Add(this.timelinePanel);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "EditorModule";
            this.Size = new System.Drawing.Size(516, 402);
            ((System.ComponentModel.ISupportInitialize)(this.videoView1)).EndInit();
            this.headerPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private Panel timelinePanel;
        private LibVLCSharp.WinForms.VideoView videoView1;
        private Label cursorPositionLabel;
        private Label inLabel;
        private Button clearButton;
        private Button inButton;
        private Button outButton;
        private Label outLabel;
        private Button playButton;
        private Button nextFrameButton;
        private Button gotoOutButton;
        private Button gotoInButton;
        private Panel headerPanel;
        private Label orderLabel;
        private Label nameLabel;
    }
}
