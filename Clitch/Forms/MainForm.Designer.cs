using System.Drawing;
using System.Windows.Forms;
using System;
namespace Clitch.Forms
{
    partial class MainForm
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.MainLayout = new System.Windows.Forms.SplitContainer();
            this.GamePanelSplitter = new System.Windows.Forms.SplitContainer();
            this.GameButtonPanel = new System.Windows.Forms.Panel();
            this.GameMoreButton = new System.Windows.Forms.Button();
            this.GameReloadButton = new System.Windows.Forms.Button();
            this.GameLabel = new System.Windows.Forms.Label();
            this.GameContainer = new System.Windows.Forms.FlowLayoutPanel();
            this.StreamPanelSplitter = new System.Windows.Forms.SplitContainer();
            this.BackButtonPanel = new System.Windows.Forms.Panel();
            this.BackButton = new System.Windows.Forms.Button();
            this.StreamButtonPanel = new System.Windows.Forms.Panel();
            this.StreamMoreButton = new System.Windows.Forms.Button();
            this.StreamReloadButton = new System.Windows.Forms.Button();
            this.StreamLabel = new System.Windows.Forms.Label();
            this.StreamContainer = new System.Windows.Forms.FlowLayoutPanel();
            this.LoadingBar = new System.Windows.Forms.ProgressBar();
            this.MainSplitter = new System.Windows.Forms.SplitContainer();
            this.StatusBarSplitter = new System.Windows.Forms.SplitContainer();
            this.StatusBarPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.SettingsIcon = new System.Windows.Forms.PictureBox();
            this.SearchIcon = new System.Windows.Forms.PictureBox();
            this.LivestreamerLogIcon = new System.Windows.Forms.PictureBox();
            this.MainLayout.Panel1.SuspendLayout();
            this.MainLayout.Panel2.SuspendLayout();
            this.MainLayout.SuspendLayout();
            this.GamePanelSplitter.Panel1.SuspendLayout();
            this.GamePanelSplitter.Panel2.SuspendLayout();
            this.GamePanelSplitter.SuspendLayout();
            this.GameButtonPanel.SuspendLayout();
            this.StreamPanelSplitter.Panel1.SuspendLayout();
            this.StreamPanelSplitter.Panel2.SuspendLayout();
            this.StreamPanelSplitter.SuspendLayout();
            this.BackButtonPanel.SuspendLayout();
            this.StreamButtonPanel.SuspendLayout();
            this.MainSplitter.Panel1.SuspendLayout();
            this.MainSplitter.Panel2.SuspendLayout();
            this.MainSplitter.SuspendLayout();
            this.StatusBarSplitter.Panel1.SuspendLayout();
            this.StatusBarSplitter.Panel2.SuspendLayout();
            this.StatusBarSplitter.SuspendLayout();
            this.StatusBarPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SettingsIcon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SearchIcon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LivestreamerLogIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // MainLayout
            // 
            this.MainLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.MainLayout.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.MainLayout.IsSplitterFixed = true;
            this.MainLayout.Location = new System.Drawing.Point(0, 0);
            this.MainLayout.Name = "MainLayout";
            // 
            // MainLayout.Panel1
            // 
            this.MainLayout.Panel1.BackColor = System.Drawing.Color.DimGray;
            this.MainLayout.Panel1.Controls.Add(this.GamePanelSplitter);
            // 
            // MainLayout.Panel2
            // 
            this.MainLayout.Panel2.BackColor = System.Drawing.Color.White;
            this.MainLayout.Panel2.Controls.Add(this.StreamPanelSplitter);
            this.MainLayout.Size = new System.Drawing.Size(1008, 559);
            this.MainLayout.SplitterDistance = 240;
            this.MainLayout.SplitterWidth = 1;
            this.MainLayout.TabIndex = 0;
            // 
            // GamePanelSplitter
            // 
            this.GamePanelSplitter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.GamePanelSplitter.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.GamePanelSplitter.IsSplitterFixed = true;
            this.GamePanelSplitter.Location = new System.Drawing.Point(0, 0);
            this.GamePanelSplitter.Name = "GamePanelSplitter";
            this.GamePanelSplitter.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // GamePanelSplitter.Panel1
            // 
            this.GamePanelSplitter.Panel1.Controls.Add(this.GameButtonPanel);
            this.GamePanelSplitter.Panel1.Controls.Add(this.GameLabel);
            // 
            // GamePanelSplitter.Panel2
            // 
            this.GamePanelSplitter.Panel2.Controls.Add(this.GameContainer);
            this.GamePanelSplitter.Size = new System.Drawing.Size(240, 559);
            this.GamePanelSplitter.SplitterDistance = 40;
            this.GamePanelSplitter.SplitterWidth = 1;
            this.GamePanelSplitter.TabIndex = 0;
            // 
            // GameButtonPanel
            // 
            this.GameButtonPanel.Controls.Add(this.GameMoreButton);
            this.GameButtonPanel.Controls.Add(this.GameReloadButton);
            this.GameButtonPanel.Dock = System.Windows.Forms.DockStyle.Right;
            this.GameButtonPanel.Location = new System.Drawing.Point(110, 0);
            this.GameButtonPanel.Name = "GameButtonPanel";
            this.GameButtonPanel.Size = new System.Drawing.Size(130, 40);
            this.GameButtonPanel.TabIndex = 1;
            this.GameButtonPanel.Visible = false;
            // 
            // GameMoreButton
            // 
            this.GameMoreButton.BackColor = System.Drawing.Color.Indigo;
            this.GameMoreButton.FlatAppearance.BorderSize = 0;
            this.GameMoreButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.GameMoreButton.ForeColor = System.Drawing.SystemColors.Control;
            this.GameMoreButton.Location = new System.Drawing.Point(3, 8);
            this.GameMoreButton.Name = "GameMoreButton";
            this.GameMoreButton.Size = new System.Drawing.Size(67, 24);
            this.GameMoreButton.TabIndex = 2;
            this.GameMoreButton.Text = "Load More";
            this.GameMoreButton.UseVisualStyleBackColor = false;
            this.GameMoreButton.Click += new System.EventHandler(this.GameMoreButton_Click);
            // 
            // GameReloadButton
            // 
            this.GameReloadButton.BackColor = System.Drawing.Color.Indigo;
            this.GameReloadButton.FlatAppearance.BorderSize = 0;
            this.GameReloadButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.GameReloadButton.ForeColor = System.Drawing.Color.White;
            this.GameReloadButton.Location = new System.Drawing.Point(76, 8);
            this.GameReloadButton.Name = "GameReloadButton";
            this.GameReloadButton.Size = new System.Drawing.Size(49, 24);
            this.GameReloadButton.TabIndex = 1;
            this.GameReloadButton.Text = "Reload";
            this.GameReloadButton.UseVisualStyleBackColor = false;
            this.GameReloadButton.Click += new System.EventHandler(this.GameReloadButton_Click);
            // 
            // GameLabel
            // 
            this.GameLabel.AutoSize = true;
            this.GameLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.GameLabel.ForeColor = System.Drawing.Color.White;
            this.GameLabel.Location = new System.Drawing.Point(5, 8);
            this.GameLabel.Name = "GameLabel";
            this.GameLabel.Size = new System.Drawing.Size(75, 24);
            this.GameLabel.TabIndex = 0;
            this.GameLabel.Text = "Games";
            // 
            // GameContainer
            // 
            this.GameContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.GameContainer.Location = new System.Drawing.Point(0, 0);
            this.GameContainer.Name = "GameContainer";
            this.GameContainer.Size = new System.Drawing.Size(240, 518);
            this.GameContainer.TabIndex = 0;
            this.GameContainer.MouseEnter += new System.EventHandler(this.Panel_MouseEnter);
            // 
            // StreamPanelSplitter
            // 
            this.StreamPanelSplitter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.StreamPanelSplitter.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.StreamPanelSplitter.IsSplitterFixed = true;
            this.StreamPanelSplitter.Location = new System.Drawing.Point(0, 0);
            this.StreamPanelSplitter.Name = "StreamPanelSplitter";
            this.StreamPanelSplitter.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // StreamPanelSplitter.Panel1
            // 
            this.StreamPanelSplitter.Panel1.Controls.Add(this.BackButtonPanel);
            this.StreamPanelSplitter.Panel1.Controls.Add(this.StreamButtonPanel);
            this.StreamPanelSplitter.Panel1.Controls.Add(this.StreamLabel);
            // 
            // StreamPanelSplitter.Panel2
            // 
            this.StreamPanelSplitter.Panel2.Controls.Add(this.StreamContainer);
            this.StreamPanelSplitter.Size = new System.Drawing.Size(767, 559);
            this.StreamPanelSplitter.SplitterDistance = 40;
            this.StreamPanelSplitter.SplitterWidth = 1;
            this.StreamPanelSplitter.TabIndex = 0;
            // 
            // BackButtonPanel
            // 
            this.BackButtonPanel.Controls.Add(this.BackButton);
            this.BackButtonPanel.Dock = System.Windows.Forms.DockStyle.Right;
            this.BackButtonPanel.Location = new System.Drawing.Point(587, 0);
            this.BackButtonPanel.Name = "BackButtonPanel";
            this.BackButtonPanel.Size = new System.Drawing.Size(50, 40);
            this.BackButtonPanel.TabIndex = 3;
            this.BackButtonPanel.Visible = false;
            // 
            // BackButton
            // 
            this.BackButton.BackColor = System.Drawing.Color.Indigo;
            this.BackButton.FlatAppearance.BorderSize = 0;
            this.BackButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BackButton.ForeColor = System.Drawing.Color.White;
            this.BackButton.Location = new System.Drawing.Point(4, 8);
            this.BackButton.Name = "BackButton";
            this.BackButton.Size = new System.Drawing.Size(40, 24);
            this.BackButton.TabIndex = 4;
            this.BackButton.Text = "Back";
            this.BackButton.UseVisualStyleBackColor = false;
            this.BackButton.Click += new System.EventHandler(this.BackButton_Click);
            // 
            // StreamButtonPanel
            // 
            this.StreamButtonPanel.Controls.Add(this.StreamMoreButton);
            this.StreamButtonPanel.Controls.Add(this.StreamReloadButton);
            this.StreamButtonPanel.Dock = System.Windows.Forms.DockStyle.Right;
            this.StreamButtonPanel.Location = new System.Drawing.Point(637, 0);
            this.StreamButtonPanel.Name = "StreamButtonPanel";
            this.StreamButtonPanel.Size = new System.Drawing.Size(130, 40);
            this.StreamButtonPanel.TabIndex = 2;
            this.StreamButtonPanel.Visible = false;
            // 
            // StreamMoreButton
            // 
            this.StreamMoreButton.BackColor = System.Drawing.Color.Indigo;
            this.StreamMoreButton.FlatAppearance.BorderSize = 0;
            this.StreamMoreButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.StreamMoreButton.ForeColor = System.Drawing.SystemColors.Control;
            this.StreamMoreButton.Location = new System.Drawing.Point(2, 8);
            this.StreamMoreButton.Name = "StreamMoreButton";
            this.StreamMoreButton.Size = new System.Drawing.Size(67, 24);
            this.StreamMoreButton.TabIndex = 4;
            this.StreamMoreButton.Text = "Load More";
            this.StreamMoreButton.UseVisualStyleBackColor = false;
            this.StreamMoreButton.Click += new System.EventHandler(this.StreamMoreButton_Click);
            // 
            // StreamReloadButton
            // 
            this.StreamReloadButton.BackColor = System.Drawing.Color.Indigo;
            this.StreamReloadButton.FlatAppearance.BorderSize = 0;
            this.StreamReloadButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.StreamReloadButton.ForeColor = System.Drawing.Color.White;
            this.StreamReloadButton.Location = new System.Drawing.Point(75, 8);
            this.StreamReloadButton.Name = "StreamReloadButton";
            this.StreamReloadButton.Size = new System.Drawing.Size(49, 24);
            this.StreamReloadButton.TabIndex = 3;
            this.StreamReloadButton.Text = "Reload";
            this.StreamReloadButton.UseVisualStyleBackColor = false;
            this.StreamReloadButton.Click += new System.EventHandler(this.StreamReloadButton_Click);
            // 
            // StreamLabel
            // 
            this.StreamLabel.AutoSize = true;
            this.StreamLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.StreamLabel.ForeColor = System.Drawing.Color.DimGray;
            this.StreamLabel.Location = new System.Drawing.Point(5, 8);
            this.StreamLabel.Name = "StreamLabel";
            this.StreamLabel.Size = new System.Drawing.Size(378, 24);
            this.StreamLabel.TabIndex = 0;
            this.StreamLabel.Text = "Select a game or search to find streams";
            // 
            // StreamContainer
            // 
            this.StreamContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.StreamContainer.Location = new System.Drawing.Point(0, 0);
            this.StreamContainer.Name = "StreamContainer";
            this.StreamContainer.Size = new System.Drawing.Size(767, 518);
            this.StreamContainer.TabIndex = 0;
            this.StreamContainer.MouseEnter += new System.EventHandler(this.Panel_MouseEnter);
            // 
            // LoadingBar
            // 
            this.LoadingBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.LoadingBar.Location = new System.Drawing.Point(-21, 0);
            this.LoadingBar.Name = "LoadingBar";
            this.LoadingBar.Size = new System.Drawing.Size(150, 16);
            this.LoadingBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.LoadingBar.TabIndex = 1;
            this.LoadingBar.Visible = false;
            // 
            // MainSplitter
            // 
            this.MainSplitter.BackColor = System.Drawing.SystemColors.Control;
            this.MainSplitter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.MainSplitter.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.MainSplitter.Location = new System.Drawing.Point(0, 0);
            this.MainSplitter.Name = "MainSplitter";
            this.MainSplitter.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // MainSplitter.Panel1
            // 
            this.MainSplitter.Panel1.Controls.Add(this.MainLayout);
            // 
            // MainSplitter.Panel2
            // 
            this.MainSplitter.Panel2.Controls.Add(this.StatusBarSplitter);
            this.MainSplitter.Panel2MinSize = 16;
            this.MainSplitter.Size = new System.Drawing.Size(1008, 576);
            this.MainSplitter.SplitterDistance = 559;
            this.MainSplitter.SplitterWidth = 1;
            this.MainSplitter.TabIndex = 1;
            // 
            // StatusBarSplitter
            // 
            this.StatusBarSplitter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.StatusBarSplitter.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.StatusBarSplitter.Location = new System.Drawing.Point(0, 0);
            this.StatusBarSplitter.Name = "StatusBarSplitter";
            // 
            // StatusBarSplitter.Panel1
            // 
            this.StatusBarSplitter.Panel1.Controls.Add(this.StatusBarPanel);
            // 
            // StatusBarSplitter.Panel2
            // 
            this.StatusBarSplitter.Panel2.Controls.Add(this.LoadingBar);
            this.StatusBarSplitter.Size = new System.Drawing.Size(1008, 16);
            this.StatusBarSplitter.SplitterDistance = 878;
            this.StatusBarSplitter.SplitterWidth = 1;
            this.StatusBarSplitter.TabIndex = 0;
            // 
            // StatusBarPanel
            // 
            this.StatusBarPanel.Controls.Add(this.SettingsIcon);
            this.StatusBarPanel.Controls.Add(this.SearchIcon);
            this.StatusBarPanel.Controls.Add(this.LivestreamerLogIcon);
            this.StatusBarPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.StatusBarPanel.Location = new System.Drawing.Point(0, 0);
            this.StatusBarPanel.Name = "StatusBarPanel";
            this.StatusBarPanel.Size = new System.Drawing.Size(878, 16);
            this.StatusBarPanel.TabIndex = 0;
            // 
            // SettingsIcon
            // 
            this.SettingsIcon.Cursor = System.Windows.Forms.Cursors.Hand;
            this.SettingsIcon.Image = global::Clitch.Properties.Resources.Settings;
            this.SettingsIcon.Location = new System.Drawing.Point(1, 1);
            this.SettingsIcon.Margin = new System.Windows.Forms.Padding(1);
            this.SettingsIcon.Name = "SettingsIcon";
            this.SettingsIcon.Size = new System.Drawing.Size(14, 14);
            this.SettingsIcon.TabIndex = 0;
            this.SettingsIcon.TabStop = false;
            this.SettingsIcon.Click += new System.EventHandler(this.SettingsIcon_Click);
            // 
            // SearchIcon
            // 
            this.SearchIcon.Cursor = System.Windows.Forms.Cursors.Hand;
            this.SearchIcon.Image = global::Clitch.Properties.Resources.Search;
            this.SearchIcon.Location = new System.Drawing.Point(17, 1);
            this.SearchIcon.Margin = new System.Windows.Forms.Padding(1);
            this.SearchIcon.Name = "SearchIcon";
            this.SearchIcon.Size = new System.Drawing.Size(14, 14);
            this.SearchIcon.TabIndex = 1;
            this.SearchIcon.TabStop = false;
            this.SearchIcon.Click += new System.EventHandler(this.SearchIcon_Click);
            // 
            // LivestreamerLogIcon
            // 
            this.LivestreamerLogIcon.Cursor = System.Windows.Forms.Cursors.Hand;
            this.LivestreamerLogIcon.Image = global::Clitch.Properties.Resources.Log;
            this.LivestreamerLogIcon.Location = new System.Drawing.Point(33, 1);
            this.LivestreamerLogIcon.Margin = new System.Windows.Forms.Padding(1);
            this.LivestreamerLogIcon.Name = "LivestreamerLogIcon";
            this.LivestreamerLogIcon.Size = new System.Drawing.Size(14, 14);
            this.LivestreamerLogIcon.TabIndex = 2;
            this.LivestreamerLogIcon.TabStop = false;
            this.LivestreamerLogIcon.Click += new System.EventHandler(this.LivestreamerLogIcon_Click);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1008, 576);
            this.Controls.Add(this.MainSplitter);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(1024, 615);
            this.Name = "MainForm";
            this.Text = "Clitch";
            this.MainLayout.Panel1.ResumeLayout(false);
            this.MainLayout.Panel2.ResumeLayout(false);
            this.MainLayout.ResumeLayout(false);
            this.GamePanelSplitter.Panel1.ResumeLayout(false);
            this.GamePanelSplitter.Panel1.PerformLayout();
            this.GamePanelSplitter.Panel2.ResumeLayout(false);
            this.GamePanelSplitter.ResumeLayout(false);
            this.GameButtonPanel.ResumeLayout(false);
            this.StreamPanelSplitter.Panel1.ResumeLayout(false);
            this.StreamPanelSplitter.Panel1.PerformLayout();
            this.StreamPanelSplitter.Panel2.ResumeLayout(false);
            this.StreamPanelSplitter.ResumeLayout(false);
            this.BackButtonPanel.ResumeLayout(false);
            this.StreamButtonPanel.ResumeLayout(false);
            this.MainSplitter.Panel1.ResumeLayout(false);
            this.MainSplitter.Panel2.ResumeLayout(false);
            this.MainSplitter.ResumeLayout(false);
            this.StatusBarSplitter.Panel1.ResumeLayout(false);
            this.StatusBarSplitter.Panel2.ResumeLayout(false);
            this.StatusBarSplitter.ResumeLayout(false);
            this.StatusBarPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.SettingsIcon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SearchIcon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LivestreamerLogIcon)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private SplitContainer MainLayout;
        private SplitContainer GamePanelSplitter;
        private Label GameLabel;
        private FlowLayoutPanel GameContainer;
        private SplitContainer StreamPanelSplitter;
        private Label StreamLabel;
        private FlowLayoutPanel StreamContainer;
        private ProgressBar LoadingBar;
        private Button GameReloadButton;
        private Button GameMoreButton;
        private Panel GameButtonPanel;
        private Panel StreamButtonPanel;
        private Button StreamMoreButton;
        private Button StreamReloadButton;
        private Panel BackButtonPanel;
        private Button BackButton;
        private SplitContainer MainSplitter;
        private SplitContainer StatusBarSplitter;
        private FlowLayoutPanel StatusBarPanel;
        private PictureBox SettingsIcon;
        private PictureBox SearchIcon;
        private PictureBox LivestreamerLogIcon;
    }
}
