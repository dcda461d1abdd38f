namespace Updater
{
    public partial class ProgressForm
    {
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

        private void InitializeComponent()
        {
            this.Bar = new System.Windows.Forms.ProgressBar();
            this.Splitter = new System.Windows.Forms.SplitContainer();
            this.TextLabel = new System.Windows.Forms.Label();
            this.NumberLabel = new System.Windows.Forms.Label();
            this.Splitter.Panel1.SuspendLayout();
            this.Splitter.Panel2.SuspendLayout();
            this.Splitter.SuspendLayout();
            this.SuspendLayout();

            /* Bar */
            this.Bar.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.Bar.Location = new System.Drawing.Point(0, 31);
            this.Bar.Name = "Bar";
            this.Bar.Size = new System.Drawing.Size(584, 30);
            this.Bar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.Bar.TabIndex = 0;

            /* Splitter */
            this.Splitter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Splitter.IsSplitterFixed = true;
            this.Splitter.Location = new System.Drawing.Point(0, 0);
            this.Splitter.Name = "Splitter";
            /* Splitter panels */
            this.Splitter.Panel1.Controls.Add(this.TextLabel);
            this.Splitter.Panel2.Controls.Add(this.NumberLabel);
            this.Splitter.Size = new System.Drawing.Size(584, 31);
            this.Splitter.SplitterDistance = 450;
            this.Splitter.SplitterWidth = 1;
            this.Splitter.TabIndex = 1;

            /* TextLabel */
            this.TextLabel.AutoEllipsis = true;
            this.TextLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TextLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TextLabel.Location = new System.Drawing.Point(0, 0);
            this.TextLabel.Name = "TextLabel";
            this.TextLabel.Padding = new System.Windows.Forms.Padding(0, 7, 0, 7);
            this.TextLabel.Size = new System.Drawing.Size(450, 31);
            this.TextLabel.TabIndex = 0;
            this.TextLabel.Text = "Retrieving latest version info and file list...";

            /* NumberLabel */
            this.NumberLabel.AutoEllipsis = true;
            this.NumberLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.NumberLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.NumberLabel.Location = new System.Drawing.Point(0, 0);
            this.NumberLabel.Name = "NumberLabel";
            this.NumberLabel.Size = new System.Drawing.Size(133, 31);
            this.NumberLabel.TabIndex = 0;
            this.NumberLabel.Text = "0 / 0";
            this.NumberLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

            /* ProgressForm */
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(584, 61);
            this.Controls.Add(this.Splitter);
            this.Controls.Add(this.Bar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProgressForm";
            this.Text = "Updater";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ProgressForm_FormClosing);
            this.Splitter.Panel1.ResumeLayout(false);
            this.Splitter.Panel2.ResumeLayout(false);
            this.Splitter.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        #region Components

        private System.Threading.Thread UpdateThread;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ProgressBar Bar;
        private System.Windows.Forms.SplitContainer Splitter;
        private System.Windows.Forms.Label TextLabel;
        private System.Windows.Forms.Label NumberLabel;

        #endregion
    }
}
