/*
 * Shows one window with a tab per livestreamer HTTP host, where each tab holds a read-only text
 * box that collects that host's output lines with a timestamp. GetInstance hands out a single
 * lazily created form and creates its window handle even if the form was never shown, because
 * cross-thread BeginInvoke calls need one. AddHttpHost builds the tab and subscribes to the host's
 * DataReceived, and RemoveHttpHost drops the tab and unsubscribes. StreamTabs maps hosts to tabs
 * and is locked because the event handler reads it from background threads.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Clitch.Livestreamer;

namespace Clitch.Forms
{
    public class LivestreamerLogForm : Form
    {
        private static LivestreamerLogForm Instance;

        private System.ComponentModel.IContainer components;
        private TabControl TabView;

        /// <summary>
        /// Keyed by host object, so adding the same host twice makes Dictionary.Add throw
        /// ArgumentException.
        /// </summary>
        private Dictionary<LivestreamerHttpHost, TabPage> StreamTabs = new Dictionary<LivestreamerHttpHost, TabPage>();

        private LivestreamerLogForm()
        {
            InitializeComponent();
        }

        public static LivestreamerLogForm GetInstance()
        {
            if (Instance == null)
                Instance = new LivestreamerLogForm();

            if (!Instance.IsHandleCreated)
                Instance.CreateHandle();

            return Instance;
        }

        public void AddHttpHost(LivestreamerHttpHost httpHost, string tabTitle)
        {
            TabPage tabPage = new TabPage();
            tabPage.Text = tabTitle;

            TextBox box = new TextBox();
            box.Multiline = true;
            box.Dock = DockStyle.Fill;
            box.ReadOnly = true;
            box.BackColor = Color.White;
            box.ScrollBars = ScrollBars.Vertical;

            tabPage.Controls.Add(box);

            // TabView is changed directly without Invoke, so this runs on the thread that owns the
            // form.
            this.TabView.TabPages.Add(tabPage);
            lock (this.StreamTabs)
                this.StreamTabs.Add(httpHost, tabPage);

            // Subscribed only after the map entry exists, so the first output line already finds
            // its tab.
            httpHost.DataReceived += HttpHost_DataReceived;
        }

        public void RemoveHttpHost(LivestreamerHttpHost httpHost)
        {
            // For a host that was never added, the indexer throws KeyNotFoundException before
            // anything is changed.
            this.TabView.TabPages.Remove(this.StreamTabs[httpHost]);
            lock (this.StreamTabs)
                this.StreamTabs.Remove(httpHost);
            httpHost.DataReceived -= HttpHost_DataReceived;
        }

        private void HttpHost_DataReceived(object sender, DataReceivedEventArgs e)
        {
            // The log box is the tab's first control, as added in AddHttpHost. This lookup runs on
            // the calling background thread, under the lock that adding and removing take; output
            // of a host that was removed meanwhile is dropped.
            TabPage tabPage;
            lock (this.StreamTabs)
                if (!this.StreamTabs.TryGetValue(sender as LivestreamerHttpHost, out tabPage))
                    return;
            TextBox LogBox = tabPage.Controls[0] as TextBox;

            // On the UI thread the line is appended at once; otherwise BeginInvoke queues the
            // append without waiting, so the output-reading thread is not held up. Each entry is
            // the current time, a space, the data and a newline.
            if (!LogBox.InvokeRequired)
                LogBox.Text += string.Format("{0} {1}{2}", DateTime.Now, e.Data, Environment.NewLine);
            else
                LogBox.BeginInvoke(new Action(() => {
                    LogBox.Text += string.Format("{0} {1}{2}", DateTime.Now, e.Data, Environment.NewLine); 
                }));
        }

        /// <summary>
        /// Wired to FormClosing in InitializeComponent.
        /// </summary>
        private void LivestreamerLogForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A close by the user is cancelled and the form is hidden, so the single instance and
            // its logs are kept for reuse. Other closes, such as an application exit or a shutdown,
            // go ahead.
            if (e.CloseReason != CloseReason.UserClosing)
                return;
            e.Cancel = true;
            this.Hide();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out a tab control filling the 784 by 461 client area, with no icon and no taskbar
        /// entry, and hooks the closing handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.TabView = new TabControl();
            this.SuspendLayout();
            this.TabView.Dock = DockStyle.Fill;
            this.TabView.Location = new System.Drawing.Point(0, 0);
            this.TabView.Name = "TabView";
            this.TabView.SelectedIndex = 0;
            this.TabView.Size = new System.Drawing.Size(784, 461);
            this.TabView.TabIndex = 0;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 461);
            this.Controls.Add(this.TabView);
            this.Name = "LivestreamerLogForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Livestreamer Log";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.LivestreamerLogForm_FormClosing);
            this.ResumeLayout(false);
        }
    }
}
