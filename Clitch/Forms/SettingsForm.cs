/*
 * Lets the user view component versions and edit saved preferences, writing each one to
 * Settings.Default and saving as soon as it changes. On Load the two batch-size lists are filled
 * with numbers, then each control is set from its stored value, and only afterwards is the
 * checkbox handler attached. The button launches a temporary updater copy: its exit code picks a
 * message box, and an update starting ends the whole process.
 */
namespace Clitch.Forms
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Clitch.Livestreamer;
    using Clitch.Properties;
    using Clitch.Twitch;
    using Clitch.Updater;
    using Clitch.Utils;

    public class SettingsForm : Form
    {
        /// <summary>
        /// Designer container released in Dispose.
        /// </summary>
        private IContainer components;
        private Label VersionsTitleLabel;
        private Button UpdateButton;
        private Label VersionsLabel;
        /// <summary>
        /// Filled at load time with boxed UInt16 values that the commit handler unboxes.
        /// </summary>
        private ComboBox GameBatchSizeBox;
        private Label GameBatchSizeTitleLabel;
        private ComboBox StreamBatchSizeBox;
        private Label StreamBatchSizeTitleLabel;
        private Label GameBatchSizeHintLabel;
        private Label StreamBatchSizeHintLabel;
        /// <summary>
        /// Holds the fixed quality strings added by InitializeComponent; nothing is added at load.
        /// </summary>
        private ComboBox DefaultQualityBox;
        private Label DefaultQualityTitleLabel;
        private Label DefaultQualityHintLabel;
        private Label UpdatesTitleLabel;
        private CheckBox StartupUpdateCheckbox;

        public SettingsForm()
        {
            this.InitializeComponent();
            // Set after InitializeComponent; child controls with no ForeColor of their own take
            // this color.
            this.ForeColor = TwitchColors.DarkText;
        }

        private void SettingsForm_Load(object sender, EventArgs e)
        {
            // Rebuilt each time the form loads, replacing the designer placeholder text.
            this.VersionsLabel.Text = $"Clitch: {Application.ProductVersion}, Livestreamer: {Livestreamer.GetVersion()}, libVLC: {VLC.GetVersion()}";
            this.StartupUpdateCheckbox.Checked = Settings.Default.StartupUpdateCheck;
            // Subscribed only after the saved value is loaded, so setting Checked above does not
            // trigger a redundant save. The designer code does not wire this event.
            this.StartupUpdateCheckbox.CheckedChanged += this.StartupUpdateCheckbox_CheckedChanged;

            // Pairs each batch-size box with its stored value so one loop fills and selects both.
            Dictionary<ComboBox, UInt16> batchSizeBoxes = new Dictionary<ComboBox, ushort>
            {
                { this.GameBatchSizeBox, Settings.Default.GameBatchSize },
                { this.StreamBatchSizeBox, Settings.Default.StreamBatchSize }
            };

            foreach (KeyValuePair<ComboBox, UInt16> batchSizeBox in batchSizeBoxes)
            {
                // Offers 10, 15, ..., 100 (19 entries). The loop stops when batchSize reaches 105,
                // well inside UInt16.
                for (UInt16 batchSize = 10; batchSize <= 100; batchSize += 5)
                {
                    batchSizeBox.Key.Items.Add(batchSize);
                }

                // Items and value are both boxed UInt16, so Contains matches by value. A saved
                // size outside the list, such as 12, leaves the box unselected and the setting
                // unchanged until the user picks one.
                if (batchSizeBox.Key.Items.Contains(batchSizeBox.Value))
                {
                    batchSizeBox.Key.SelectedItem = batchSizeBox.Value;
                }
            }

            String defaultQuality = Settings.Default.DefaultStreamQuality;

            // A saved quality not among the designer's items leaves nothing preselected.
            if (this.DefaultQualityBox.Items.Contains(defaultQuality))
            {
                // Assigning SelectedItem in code does not raise SelectionChangeCommitted, so
                // loading causes no save.
                this.DefaultQualityBox.SelectedItem = defaultQuality;
            }
        }

        private void GameBatchSizeBox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // The unboxing cast needs the items to be exactly UInt16. Adding them as int would
            // throw here. This event fires only on a user choice, so SelectedItem is set.
            Settings.Default.GameBatchSize = (UInt16)GameBatchSizeBox.SelectedItem;
            // Persisted on every commit, so there is no separate apply step and closing the form
            // keeps the change.
            Settings.Default.Save();
        }

        private void StreamBatchSizeBox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            Settings.Default.StreamBatchSize = (UInt16)StreamBatchSizeBox.SelectedItem;
            Settings.Default.Save();
        }

        private void DefaultQualityBox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // The cast holds because every item in this box is a designer string.
            Settings.Default.DefaultStreamQuality = (String)DefaultQualityBox.SelectedItem;
            Settings.Default.Save();
        }

        private void StartupUpdateCheckbox_CheckedChanged(object sender, EventArgs e)
        {
            // Runs on each toggle once subscribed in SettingsForm_Load.
            Settings.Default.StartupUpdateCheck = this.StartupUpdateCheckbox.Checked;
            Settings.Default.Save();
        }

        private void UpdateButton_Click(object sender, EventArgs e)
        {
            // Removes any leftover copy first, so a fresh one is obtained.
            Updater.DeleteTempExecutable();
            // Both handlers are attached before Start, so events raised once the updater runs
            // reach this form.
            UpdaterExecutable updater = Updater.GetTempExecutable();
            updater.Exited += this.ApplicationUpdater_Exited;
            updater.UpdateStarting += this.ApplicationUpdater_UpdateStarting;
            updater.Start(true, true, false);
        }

        /// <summary>
        /// Handles the end of the updater started by UpdateButton_Click.
        /// </summary>
        private void ApplicationUpdater_Exited(Object sender, UpdaterExitedEventArgs e)
        {
            // Any other exit code shows no message.
            if (e.ExitCode == UpdaterExitCode.VersionUpToDate)
            {
                MessageBox.Show("The installed version is up to date.", "Clitch Update", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else if (e.ExitCode == UpdaterExitCode.UpdateServerUnavailable)
            {
                MessageBox.Show("Could not connect to the update server. Please try again later.", "Clitch Update", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // Deletes the temporary copy after any exit code, so the next click starts from the
            // same clean state.
            Updater.DeleteTempExecutable();
        }

        private void ApplicationUpdater_UpdateStarting(Object sender, UpdateStartingEventArgs e)
        {
            // Ends the process at once; every setting here is already saved on change.
            Environment.Exit(0);
        }

        protected override void Dispose(bool disposing)
        {
            // Managed parts are released only on an explicit Dispose call, not from the finalizer
            // path.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a fixed-size dialog centered on its parent with no icon or taskbar entry, and
        /// wires the Load, button Click and three SelectionChangeCommitted handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.VersionsTitleLabel = new System.Windows.Forms.Label();
            this.UpdateButton = new System.Windows.Forms.Button();
            this.VersionsLabel = new System.Windows.Forms.Label();
            this.GameBatchSizeBox = new System.Windows.Forms.ComboBox();
            this.GameBatchSizeTitleLabel = new System.Windows.Forms.Label();
            this.StreamBatchSizeBox = new System.Windows.Forms.ComboBox();
            this.StreamBatchSizeTitleLabel = new System.Windows.Forms.Label();
            this.GameBatchSizeHintLabel = new System.Windows.Forms.Label();
            this.StreamBatchSizeHintLabel = new System.Windows.Forms.Label();
            this.DefaultQualityBox = new System.Windows.Forms.ComboBox();
            this.DefaultQualityTitleLabel = new System.Windows.Forms.Label();
            this.DefaultQualityHintLabel = new System.Windows.Forms.Label();
            this.UpdatesTitleLabel = new System.Windows.Forms.Label();
            this.StartupUpdateCheckbox = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // VersionsTitleLabel
            // 
            this.VersionsTitleLabel.AutoSize = true;
            this.VersionsTitleLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.VersionsTitleLabel.Location = new System.Drawing.Point(12, 17);
            this.VersionsTitleLabel.Name = "VersionsTitleLabel";
            this.VersionsTitleLabel.Size = new System.Drawing.Size(59, 13);
            this.VersionsTitleLabel.TabIndex = 4;
            this.VersionsTitleLabel.Text = "Versions:";
            // 
            // UpdateButton
            // 
            this.UpdateButton.Location = new System.Drawing.Point(472, 39);
            this.UpdateButton.Name = "UpdateButton";
            this.UpdateButton.Size = new System.Drawing.Size(100, 23);
            this.UpdateButton.TabIndex = 5;
            this.UpdateButton.Text = "Check now";
            this.UpdateButton.UseVisualStyleBackColor = true;
            this.UpdateButton.Click += new System.EventHandler(this.UpdateButton_Click);
            // 
            // VersionsLabel
            // 
            this.VersionsLabel.Location = new System.Drawing.Point(150, 17);
            this.VersionsLabel.Name = "VersionsLabel";
            this.VersionsLabel.Size = new System.Drawing.Size(260, 13);
            this.VersionsLabel.TabIndex = 6;
            this.VersionsLabel.Text = "(Versions)";
            // 
            // GameBatchSizeBox
            // 
            this.GameBatchSizeBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.GameBatchSizeBox.FormattingEnabled = true;
            this.GameBatchSizeBox.Location = new System.Drawing.Point(153, 95);
            this.GameBatchSizeBox.Name = "GameBatchSizeBox";
            this.GameBatchSizeBox.Size = new System.Drawing.Size(50, 21);
            this.GameBatchSizeBox.TabIndex = 7;
            this.GameBatchSizeBox.SelectionChangeCommitted += new System.EventHandler(this.GameBatchSizeBox_SelectionChangeCommitted);
            // 
            // GameBatchSizeTitleLabel
            // 
            this.GameBatchSizeTitleLabel.AutoSize = true;
            this.GameBatchSizeTitleLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.GameBatchSizeTitleLabel.Location = new System.Drawing.Point(12, 98);
            this.GameBatchSizeTitleLabel.Name = "GameBatchSizeTitleLabel";
            this.GameBatchSizeTitleLabel.Size = new System.Drawing.Size(105, 13);
            this.GameBatchSizeTitleLabel.TabIndex = 8;
            this.GameBatchSizeTitleLabel.Text = "Game batch size:";
            // 
            // StreamBatchSizeBox
            // 
            this.StreamBatchSizeBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.StreamBatchSizeBox.FormattingEnabled = true;
            this.StreamBatchSizeBox.Location = new System.Drawing.Point(153, 122);
            this.StreamBatchSizeBox.Name = "StreamBatchSizeBox";
            this.StreamBatchSizeBox.Size = new System.Drawing.Size(50, 21);
            this.StreamBatchSizeBox.TabIndex = 9;
            this.StreamBatchSizeBox.SelectionChangeCommitted += new System.EventHandler(this.StreamBatchSizeBox_SelectionChangeCommitted);
            // 
            // StreamBatchSizeTitleLabel
            // 
            this.StreamBatchSizeTitleLabel.AutoSize = true;
            this.StreamBatchSizeTitleLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.StreamBatchSizeTitleLabel.Location = new System.Drawing.Point(12, 125);
            this.StreamBatchSizeTitleLabel.Name = "StreamBatchSizeTitleLabel";
            this.StreamBatchSizeTitleLabel.Size = new System.Drawing.Size(112, 13);
            this.StreamBatchSizeTitleLabel.TabIndex = 10;
            this.StreamBatchSizeTitleLabel.Text = "Stream batch size:";
            // 
            // GameBatchSizeHintLabel
            // 
            this.GameBatchSizeHintLabel.AutoSize = true;
            this.GameBatchSizeHintLabel.Location = new System.Drawing.Point(326, 98);
            this.GameBatchSizeHintLabel.Name = "GameBatchSizeHintLabel";
            this.GameBatchSizeHintLabel.Size = new System.Drawing.Size(246, 13);
            this.GameBatchSizeHintLabel.TabIndex = 11;
            this.GameBatchSizeHintLabel.Text = "(Determines how many games are loaded at once.)";
            // 
            // StreamBatchSizeHintLabel
            // 
            this.StreamBatchSizeHintLabel.AutoSize = true;
            this.StreamBatchSizeHintLabel.Location = new System.Drawing.Point(321, 125);
            this.StreamBatchSizeHintLabel.Name = "StreamBatchSizeHintLabel";
            this.StreamBatchSizeHintLabel.Size = new System.Drawing.Size(251, 13);
            this.StreamBatchSizeHintLabel.TabIndex = 12;
            this.StreamBatchSizeHintLabel.Text = "(Determines how many streams are loaded at once.)";
            // 
            // DefaultQualityBox
            // 
            this.DefaultQualityBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.DefaultQualityBox.FormattingEnabled = true;
            this.DefaultQualityBox.Items.AddRange(new object[] {
            "Best",
            "Source",
            "High",
            "Medium",
            "Low",
            "Mobile",
            "Worst",
            "Audio"});
            this.DefaultQualityBox.Location = new System.Drawing.Point(153, 68);
            this.DefaultQualityBox.Name = "DefaultQualityBox";
            this.DefaultQualityBox.Size = new System.Drawing.Size(100, 21);
            this.DefaultQualityBox.TabIndex = 13;
            this.DefaultQualityBox.SelectionChangeCommitted += new System.EventHandler(this.DefaultQualityBox_SelectionChangeCommitted);
            // 
            // DefaultQualityTitleLabel
            // 
            this.DefaultQualityTitleLabel.AutoSize = true;
            this.DefaultQualityTitleLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DefaultQualityTitleLabel.Location = new System.Drawing.Point(12, 71);
            this.DefaultQualityTitleLabel.Name = "DefaultQualityTitleLabel";
            this.DefaultQualityTitleLabel.Size = new System.Drawing.Size(93, 13);
            this.DefaultQualityTitleLabel.TabIndex = 14;
            this.DefaultQualityTitleLabel.Text = "Default quality:";
            // 
            // DefaultQualityHintLabel
            // 
            this.DefaultQualityHintLabel.AutoSize = true;
            this.DefaultQualityHintLabel.Location = new System.Drawing.Point(306, 71);
            this.DefaultQualityHintLabel.Name = "DefaultQualityHintLabel";
            this.DefaultQualityHintLabel.Size = new System.Drawing.Size(266, 13);
            this.DefaultQualityHintLabel.TabIndex = 15;
            this.DefaultQualityHintLabel.Text = "(Will be preselected in a stream detail view if available.)";
            // 
            // UpdatesTitleLabel
            // 
            this.UpdatesTitleLabel.AutoSize = true;
            this.UpdatesTitleLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.UpdatesTitleLabel.Location = new System.Drawing.Point(12, 44);
            this.UpdatesTitleLabel.Name = "UpdatesTitleLabel";
            this.UpdatesTitleLabel.Size = new System.Drawing.Size(58, 13);
            this.UpdatesTitleLabel.TabIndex = 16;
            this.UpdatesTitleLabel.Text = "Updates:";
            // 
            // StartupUpdateCheckbox
            // 
            this.StartupUpdateCheckbox.AutoSize = true;
            this.StartupUpdateCheckbox.Location = new System.Drawing.Point(153, 43);
            this.StartupUpdateCheckbox.Name = "StartupUpdateCheckbox";
            this.StartupUpdateCheckbox.Size = new System.Drawing.Size(281, 17);
            this.StartupUpdateCheckbox.TabIndex = 17;
            this.StartupUpdateCheckbox.Text = "Automatically check for updates on application startup";
            this.StartupUpdateCheckbox.UseVisualStyleBackColor = true;
            // 
            // SettingsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(584, 161);
            this.Controls.Add(this.StartupUpdateCheckbox);
            this.Controls.Add(this.UpdatesTitleLabel);
            this.Controls.Add(this.DefaultQualityHintLabel);
            this.Controls.Add(this.DefaultQualityTitleLabel);
            this.Controls.Add(this.DefaultQualityBox);
            this.Controls.Add(this.StreamBatchSizeHintLabel);
            this.Controls.Add(this.GameBatchSizeHintLabel);
            this.Controls.Add(this.StreamBatchSizeTitleLabel);
            this.Controls.Add(this.StreamBatchSizeBox);
            this.Controls.Add(this.GameBatchSizeTitleLabel);
            this.Controls.Add(this.GameBatchSizeBox);
            this.Controls.Add(this.VersionsLabel);
            this.Controls.Add(this.UpdateButton);
            this.Controls.Add(this.VersionsTitleLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SettingsForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Settings";
            this.Load += new System.EventHandler(this.SettingsForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
