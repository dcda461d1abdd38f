/*
 * Plays a livestream from a LivestreamerHttpHost in an embedded VLC control, with a chat page
 * beside it and an overlay holding the title, stats and playback controls. The constructor wires
 * the tracker, loads or hides chat and starts playback. The first Playing event starts a worker
 * thread that restores the saved volume and mute state, then either shows the overlay or hooks
 * mouse input on the video window's thread, so clicks toggle the overlay or pause. The saved
 * volume runs from -100 to 100, and a negative value means muted at that level. Closing unhooks,
 * stops the player, tracker and host, and removes the host from the log form.
 */
using Clitch.Livestreamer;
using Clitch.Properties;
using Clitch.Twitch;
using Clitch.Utils;
using Microsoft.VisualBasic;
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Vlc.DotNet.Core;
using Vlc.DotNet.Forms;
using Stream = Clitch.Twitch.Stream;

namespace Clitch.Forms {
  public partial class PlayerForm : Form {
    [DllImport("user32.dll", CharSet = CharSet.Auto)]
    public static extern int SendMessage(IntPtr hWnd, UInt32 msg, int wParam, int lParam);

    /// <summary>
    /// Gives the thread that owns the video output window, so the mouse hook covers only that
    /// thread.
    /// </summary>
    [DllImport("user32.dll")]
    static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint lpdwProcessId);

    /// <summary>
    /// Compared against the hook's wParam in PlayerMouseHookCallback.
    /// </summary>
    const int WM_LBUTTONDOWN = 0x0201;
    const int WM_RBUTTONDOWN = 0x0204;

    /// <summary>
    /// Title of the child window, under this form, that GetPlayerWindowHandle looks for.
    /// </summary>
    const string PLAYER_WINDOW_TITLE = "VLC (Direct3D output)";

    const double STATS_UPDATE_INTERVAL = 300000.0; // 5 minutes.
    /// <summary>
    /// The {0} slot takes the channel URI from the stream info.
    /// </summary>
    const string CHAT_URL = "{0}/chat?popout=";
    /// <summary>
    /// Loaded while chat is hidden; ChatBrowser_DocumentCompleted injects nothing into it.
    /// </summary>
    const string EMPTY_PAGE_URL = "about:blank";

    VlcControl Player = new VlcControl();
    /// <summary>
    /// Stays null until Player_Playing finds the video window's thread, which is why FormClosing
    /// checks for null.
    /// </summary>
    WindowsHook PlayerMouseHook = null;

    /// <summary>
    /// Cache for GetPlayerWindowHandle; zero until a single match has been found.
    /// </summary>
    IntPtr PlayerWindowHandle = IntPtr.Zero;

    LivestreamerHttpHost HttpHost;

    StreamTracker Tracker;

    // Used for jQuery injection into Twitch chat page.
    const string TWITCH_CHAT_READONLY_SCRIPT = @"jQuery('div.chat-header').remove();
                                                             jQuery('div.chat-interface').remove();
                                                             jQuery('.ember-chat').css('background-color', '#19191F').css('color', '#8C8C9C');
                                                             jQuery('div.chat-room').css('top', '0px');
                                                             jQuery('div.chat-messages').attr('style', 'height: 100% !important')
                                                                                        .on('click', 'span, a', function() { return false; });";

    /// <summary>
    /// The tracker is created here but only polls while the overlay is shown. When chat is saved as
    /// hidden, the click handler runs on the still-expanded chat panel, so it loads the blank page
    /// and collapses it.
    /// </summary>
    public PlayerForm(LivestreamerHttpHost httpHost) {
      HttpHost = httpHost;

      Tracker = new StreamTracker(httpHost.StreamInfo, STATS_UPDATE_INTERVAL);
      Tracker.Updated += Tracker_Updated;

      InitializeComponent();

      this.Text = String.Format("{0} - Clitch", httpHost.StreamInfo.ChannelInfo.DisplayName);

      // Load chat page or hide chat.
      if (!Settings.Default.ChatVisible) {
        ChatDisplayButton_Click(ChatDisplayButton, new EventArgs());
      } else {
        ChatBrowser.Url = new Uri(String.Format(CHAT_URL, httpHost.StreamInfo.ChannelInfo.ChannelUri));
      }

      Player.Dock = DockStyle.Fill;
      // The library directory is set before EndInit, which completes the control's initialization.
      Player.VlcLibDirectory = new DirectoryInfo(VLC.LIB_DIRECTORY);

      Player.Playing += Player_Playing;
      Player.EndInit();

      FormSplitter.Panel1.Controls.Add(Player);

      // The rest of player setup waits for the first Playing event, handled in Player_Playing.
      Player.Play(httpHost.MediaUri);

      // Set button back-color
      ChatDisplayButton.BackColor = TwitchColors.ButtonColor;
      // Set accent text colors.
      StreamTitleLabel.ForeColor =
        ViewerCountLabel.ForeColor =
        FollowerCountLabel.ForeColor =
        ViewCountLabel.ForeColor = TwitchColors.MediumText;

      // Shows the stats passed in until the tracker reports newer ones.
      UpdateInfoLabels(httpHost.StreamInfo);
      
      VolumeSlider.GotFocus += VolumeSlider_GotFocus; // Works around Windows bug/quirk.
    }

    /// <summary>
    /// True only if both overlay bars are shown. Showing them refreshes the stats at once and
    /// starts periodic tracking, and hiding them stops it.
    /// </summary>
    public bool PlayerOverlayVisible {
      get { return ControlSplitter.Visible && TitleOverlaySplitter.Visible; }
      set {
        ControlSplitter.Visible = TitleOverlaySplitter.Visible = value;
        if (value) {
          Tracker.TrackNow();
          Tracker.Start();
        } else {
          Tracker.Stop();
        }
      }
    }

    /// <summary>
    /// The {0:n0} format adds group separators and no decimals, so 12345 shows as "12,345" in an
    /// en-US culture.
    /// </summary>
    void UpdateInfoLabels(Stream streamInfo) {
      StreamTitleLabel.Text = streamInfo.ChannelInfo.Status;
      ViewerCountLabel.Text = String.Format("{0:n0}", streamInfo.ViewerCount);
      ViewCountLabel.Text = String.Format("{0:n0}", streamInfo.ChannelInfo.ViewCount);
      FollowerCountLabel.Text = String.Format("{0:n0}", streamInfo.ChannelInfo.FollowerCount);
    }

    /// <summary>
    /// A cached handle is returned at once. Otherwise the handle is kept only when exactly one
    /// window matches; zero or several matches give IntPtr.Zero and leave the cache empty, so the
    /// next call searches again.
    /// </summary>
    public IntPtr GetPlayerWindowHandle() {
      if (PlayerWindowHandle != IntPtr.Zero) return PlayerWindowHandle;
      HashSet<IntPtr> handles = Utils.Utils.FindChildWindows(Handle, PLAYER_WINDOW_TITLE);
      if (handles.Count == 1) {
        foreach (IntPtr handle in handles) {
          PlayerWindowHandle = handle;
          return handle;
        }
      }
      return IntPtr.Zero;
    }

    /// <summary>
    /// BeginInvoke queues the work on the form's thread and returns at once, so the hook callback
    /// never waits on the form.
    /// </summary>
    void PlayerMouseHookCallback(IntPtr wParam, IntPtr lParam) {
      Int32 message = wParam.ToInt32();
      if (message == WM_LBUTTONDOWN) {
        // Toggle overlay visibility on left-click.
        BeginInvoke(new Action(() => PlayerOverlayVisible = !PlayerOverlayVisible));
      } else if (message == WM_RBUTTONDOWN) {
        // Pause or play stream on right-click.
        BeginInvoke(new Action(() => PauseIcon_Click(PauseIcon, new EventArgs())));
      }
    }

    /// <summary>
    /// Unsubscribes itself at the end, so this runs only on the first Playing event. The worker
    /// thread polls every 10 ms until Player.Audio.Volume is non-negative, then applies the saved
    /// setting; for example -40 mutes the player and sets the slider and volume to 40.
    /// </summary>
    void Player_Playing(object sender, VlcMediaPlayerPlayingEventArgs e) {
      Thread playingThread = new Thread(new ThreadStart(() => {
        int Volume = Settings.Default.PlayerVolume;
        // Sanity checking on saved volume setting.
        if (Volume < -100 || Volume > 100) {
          Volume = 50; // Reset to 50% volume if setting is out of range.
        }
        while (Player.Audio.Volume < 0) Thread.Sleep(10);

        // Invoke blocks the worker until the control work has run on the form's thread.
        Invoke(new Action(() => {
          // Set the volume slider value.
          if (Volume < 0 && !Player.Audio.IsMute) {
            Player.Audio.ToggleMute();
            MuteIcon.Image = Resources.Unmute;
          }
          // The slider only takes 0 to 100, so the mute sign is dropped here after being applied
          // above. Its ValueChanged handler is detached meanwhile, as it would unmute and save.
          VolumeSlider.ValueChanged -= VolumeSlider_ValueChanged;
          Player.Audio.Volume = VolumeSlider.Value = Math.Abs(Volume);
          VolumeSlider.ValueChanged += VolumeSlider_ValueChanged;
          // Handles are null if only audio stream is playing (podcast).
          // If there is only an audio stream, do not install a mouse hook.
          if (Player.Video.Tracks.Count == 0) {
            PlayerOverlayVisible = true;
          } else {
            uint ProcessId = 0, ThreadId = 0;
            IntPtr PlayerHandle = IntPtr.Zero;
            // The window is looked for during two seconds at most, so one that never appears (or
            // appears twice) does not hang the form; then no hook is installed and the overlay
            // stays shown, as for an audio stream.
            DateTime LookupEnd = DateTime.Now.AddSeconds(2);
            while (PlayerHandle == IntPtr.Zero && DateTime.Now < LookupEnd) PlayerHandle = GetPlayerWindowHandle();
            while (PlayerHandle != IntPtr.Zero && ThreadId == 0) ThreadId = GetWindowThreadProcessId(PlayerHandle, out ProcessId);
            // Each time a matching window has a thread id, the hook is scoped to that thread.
            if (ThreadId != 0) PlayerMouseHook = new WindowsHook(HookType.WH_MOUSE, PlayerMouseHookCallback, IntPtr.Zero, ThreadId);
            else PlayerOverlayVisible = true;
          }
        }));
      }));
      playingThread.Start();

      Player.Playing -= Player_Playing;
    }

    /// <summary>
    /// Pausing shows the overlay so the controls stay in reach, and resuming hides it.
    /// </summary>
    void PauseIcon_Click(object sender, EventArgs e) {
      bool wasPlaying = Player.IsPlaying;
      Player.Pause();
      if (wasPlaying) PauseIcon.Image = Resources.Play;
      else PauseIcon.Image = Resources.Pause;
      PlayerOverlayVisible = wasPlaying;
    }

    /// <summary>
    /// The icon shows the action the next click will take. Negating the saved volume flips its mute
    /// sign, so 40 becomes -40 and back; a saved 0 stays 0.
    /// </summary>
    void MuteIcon_Click(object sender, EventArgs e) {
      bool wasMuted = Player.Audio.IsMute;
      Player.Audio.ToggleMute();
      if (wasMuted) MuteIcon.Image = Resources.Mute;
      else MuteIcon.Image = Resources.Unmute;
      // Store value as negative to indicate muted.
      Settings.Default.PlayerVolume *= -1;
      Settings.Default.Save();
    }

    /// <summary>
    /// Moving the slider always unmutes and saves a non-negative volume.
    /// </summary>
    void VolumeSlider_ValueChanged(object sender, EventArgs e) {
      if (Player.Audio.IsMute) {
        Player.Audio.ToggleMute();
        MuteIcon.Image = Resources.Mute;
      }
      Player.Audio.Volume = Settings.Default.PlayerVolume = VolumeSlider.Value;
      Settings.Default.Save();
    }

    /// <summary>
    /// The hook is removed before the player stops. The player is taken out of the panel before
    /// being disposed and set to null.
    /// </summary>
    void PlayerForm_FormClosing(object sender, FormClosingEventArgs e) {
      if (PlayerMouseHook != null) PlayerMouseHook.Unhook();
      Player.Stop();
      FormSplitter.Panel1.Controls.Remove(Player);
      Tracker.Stop();
      HttpHost.Stop();
      LivestreamerLogForm.GetInstance().RemoveHttpHost(HttpHost);
      Player.Dispose();
      Player = null;
    }
    
    /// <summary>
    /// A borderless, maximized window fills the screen; Activate brings it to the front.
    /// </summary>
    void FullscreenIcon_Click(object sender, EventArgs e) {
      if (FormBorderStyle == FormBorderStyle.None) {
        FormBorderStyle = FormBorderStyle.Sizable;
        WindowState = FormWindowState.Normal;
        FullscreenIcon.Image = Resources.EnableFullscreen;
      } else {
        FormBorderStyle = FormBorderStyle.None;
        WindowState = FormWindowState.Maximized;
        Activate();
        FullscreenIcon.Image = Resources.DisableFullscreen;
      }
    }

    /// <summary>
    /// A collapsed panel means chat is about to be shown, so its page loads; hiding loads a blank
    /// page so chat stops. The new state is then saved.
    /// </summary>
    void ChatDisplayButton_Click(object sender, EventArgs e) {
      // Make sure chat page is loaded.
      if (FormSplitter.Panel2Collapsed) {
        ChatBrowser.Url = new Uri(String.Format(CHAT_URL, HttpHost.StreamInfo.ChannelInfo.ChannelUri));
        ChatDisplayButton.Text = "Hide Chat";
      } else {
        ChatBrowser.Url = new Uri(EMPTY_PAGE_URL);
        ChatDisplayButton.Text = "Show Chat";
      }
      FormSplitter.Panel2Collapsed = !FormSplitter.Panel2Collapsed;
      Settings.Default.ChatVisible = !FormSplitter.Panel2Collapsed;
      Settings.Default.Save();
    }

    /// <summary>
    /// The event can fire for pages other than the browser's own URL, so the script is injected
    /// only when the completed URL matches it.
    /// </summary>
    void ChatBrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e) {
      // Chat page has navigated. Inject readonly script.
      if (e.Url.AbsoluteUri != ChatBrowser.Url.AbsoluteUri
        || e.Url.AbsoluteUri == EMPTY_PAGE_URL) return;
      // Runs the script through the page's eval: it removes the header and input box, lets the
      // messages fill the height and cancels clicks on spans and links.
      ChatBrowser.Document.InvokeScript("eval", new object[] { TWITCH_CHAT_READONLY_SCRIPT });
    }

    /// <summary>
    /// F11 toggles fullscreen, Ctrl+M or the mute key toggles mute, and the play/pause media key
    /// toggles pause.
    /// </summary>
    void PlayerForm_KeyDown(object sender, KeyEventArgs e) {
      if (e.KeyCode == Keys.F11) {
        FullscreenIcon_Click(FullscreenIcon, new EventArgs());
      } else if ((e.Control && e.KeyCode == Keys.M)
                 || e.KeyCode == Keys.VolumeMute) {
        MuteIcon_Click(MuteIcon, new EventArgs());
      } else if (e.KeyCode == Keys.MediaPlayPause) {
        PauseIcon_Click(PauseIcon, new EventArgs());
      }
    }

    /// <summary>
    /// Keys pressed while the chat browser has focus are passed to the form's handler so the
    /// shortcuts still work, except Ctrl+C, which copies the selected chat text through the MSHTML
    /// selection.
    /// </summary>
    void ChatBrowser_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e) {
      if (e.Control && e.KeyCode == Keys.C) {
        // Special case for CTRL+C, we want to copy the user's selected text.
        mshtml.IHTMLDocument2 document = ChatBrowser.Document.DomDocument as mshtml.IHTMLDocument2;
        if (document.selection != null) {
          mshtml.IHTMLTxtRange range = document.selection.createRange() as mshtml.IHTMLTxtRange;
          if (range != null) {
            Clipboard.SetText(range.text);
          }
        }
      } else {
        PlayerForm_KeyDown(this, new KeyEventArgs(e.KeyData));
      }
    }

    /// <summary>
    /// BeginInvoke moves label updates to the form's thread. When the stream is offline, only the
    /// viewer label changes.
    /// </summary>
    void Tracker_Updated(object sender, EventArgs e) {
      if (Tracker.IsStreamOnline) {
        BeginInvoke(new Action(() => UpdateInfoLabels(Tracker.StreamInfo)));
      } else {
        BeginInvoke(new Action(() => ViewerCountLabel.Text = "(offline)"));
      }
    }

    /// <summary>
    /// Sent to the form's own window each time the slider gains focus.
    /// </summary>
    void VolumeSlider_GotFocus(object sender, EventArgs e) {
      SendMessage(Handle, 0x0128, 0x10001, 0);
    }
  }
}
