/*
 * Builds the playback bar: a WebSocket status label or scene-switcher controls, output toggles for
 * file, NDI and projector, a drawn countdown with a progress bar, and a Stop button. Reactive
 * subscriptions to the handler's Args properties and to its connection state keep button toggles
 * and visibility in step, and the buttons write straight back into those Args properties. Playback
 * events lock and unlock the controls, and each tick redraws one shared bitmap. The two public
 * methods rewrite the scene label text.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reactive;
using System.Reactive.Linq;
using System.Windows.Forms;
using Bramevel.Types;
using MoreLinq;
using ReactiveUI;
using QuaroNix.WinForms;
using RalleRa;
using Button = RalleRa.Button;
using DockStyle = System.Windows.Forms.DockStyle;
using Label = System.Windows.Forms.Label;
using PictureBox = System.Windows.Forms.PictureBox;

namespace Bramevel.Controls
{
    public class PlaybackModule : Panel
    {
        /// <summary>
        /// Kept as a field because SetTargetSceneText and SetReturnSceneText change its text after
        /// construction; every other control stays local and is reached only through the
        /// subscriptions.
        /// </summary>
        private readonly Label _sceneSwitcherLabel;

        public PlaybackModule(PlaybackHandler playbackHandler, SceneSelectorFactory sceneSelectorFactory)
        {
            // The width must be set before the Stop button is built, because its Location reads
            // Right: 550 - 60 puts it at x 490.
            Size = new Size(550, 44);
            BackColor = GlobalStatic.LocalColor.Header;

            // Shares the point (10, 10) with the Switch button; the connection subscription shows
            // exactly one of the two.
            var disconnectedLabel = new Label
            {
                Location = new Point(10, 10),
                AutoSize = true,
                ForeColor = GlobalStatic.LocalColor.Text,
                Font = new Font("Segoe UI", 12),
                Text = "WebSocket disconnected",
                TextAlign = ContentAlignment.MiddleLeft
            };

            var sceneSwitcherButton = new ModButton("Switch", false) { Location = new Point(10, 10) };

            _sceneSwitcherLabel = new Label
            {
                Location = new Point(sceneSwitcherButton.Right + 4, 9),
                AutoSize = true,
                ForeColor = Color.White,
                Font = new Font("Segoe UI", 10),
                Text = "» ---"
            };

            // Starts on the current target scene and takes the label's location, so the lock state
            // decides which of the two fills that spot.
            var sceneSelector = sceneSelectorFactory.Create(playbackHandler.Args.ObsTargetScene);
            sceneSelector.Location = _sceneSwitcherLabel.Location;

            // Placed after the selector's fixed width: the AutoSize label has no width yet under
            // Mono, and the selector takes the label's place once the scene is locked.
            var sceneLockButton = new ModButton("🔒", false)
            {
                Location = new Point(
                    sceneSelector.Right + 4, sceneSwitcherButton.Top),
                Size = new Size(24, 24)
            };
            
            var slowPlaybackButton = new ModButton("Slow", false) { Location = new Point(sceneSwitcherButton.Right + 4, sceneSwitcherButton.Top) };
            var hastenPlaybackButton = new ModButton("Hasten", false) { Location = new Point(slowPlaybackButton.Right + 4, sceneSwitcherButton.Top) };
            var pauseButton = new ModButton("Pause", false) { Location = new Point(hastenPlaybackButton.Right + 4, hastenPlaybackButton.Top) };

            // The output buttons sit at a fixed x of 216 rather than being chained from the
            // switcher controls.
            var fileButton = new ModButton("File", false) { Location = new Point(216, 10), Size = new Size(36, 24) };
            var ndiButton = new ModButton("NDI", false) { Location = new Point(fileButton.Right + 4, fileButton.Top), Size = new Size(36, 24) };
            var projectorButton = new ModButton("Projector", false) { Location = new Point(ndiButton.Right + 4, fileButton.Top), Size = new Size(62, 24) };

            // Full panel height at x 360; its size also fixes the size of the bitmap drawn into
            // it.
            var progressPictureBox = new PictureBox
            {
                Size = new Size(124, 44),
                Location = new Point(360, 0)
            };

            // Stays disabled until PlaybackStarted fires.
            var stopButton = new Button("Stop")
            {
                Location = new Point(Right - 60, 4),
                Size = new Size(40, 34),
                Enabled = false
            };
            
            Controls.AddRange(new Control[]
            {
                disconnectedLabel,
                sceneSwitcherButton,
                _sceneSwitcherLabel,
                sceneSelector,
                sceneLockButton,
                fileButton,
                ndiButton,
                projectorButton,
                progressPictureBox,
                stopButton
            });

            // Only the button toggle follows the switcher at once; visibility changes only while
            // connected, since the connection subscription handles the disconnected case. The
            // selector is shown or hidden only when the scene is locked, and the label only when
            // it is not.
            playbackHandler.Args.WhenAnyValue(x => x.ObsSceneSwitcherEnabled).Subscribe(x =>
            {
                sceneSwitcherButton.Toggle(x);
                
                if (playbackHandler.ObsIsConnected)
                {
                    _sceneSwitcherLabel.SetVisible(x && !playbackHandler.Args.ObsTargetSceneLocked);
                    sceneLockButton.SetVisible(x);

                    if (playbackHandler.Args.ObsTargetSceneLocked)
                    {
                        sceneSelector.SetVisible(x);
                    }
                }
            });
            
            // Locking swaps the label out for the selector in the same spot, and unlocking swaps
            // them back.
            playbackHandler.Args.WhenAnyValue(x => x.ObsTargetSceneLocked).Subscribe(x =>
            {
                sceneLockButton.Toggle(x);
                _sceneSwitcherLabel.InvokeIfRequired(() => _sceneSwitcherLabel.Visible = !x);
                sceneSelector.InvokeIfRequired(() => sceneSelector.Visible = x);
            });
            
            // While disconnected, the clickable disconnected label takes the place of the switcher
            // controls; once connected, they show only while the switcher is on.
            playbackHandler.WhenAnyValue(x => x.ObsIsConnected).Subscribe(x =>
            {
                // Only one of these two is visible at a time.
                disconnectedLabel.SetVisible(!x);
                sceneSwitcherButton.SetVisible(x);
                sceneLockButton.SetVisible(x && playbackHandler.Args.ObsSceneSwitcherEnabled);

                // The label and the selector share a position, so only the one matching the lock
                // state is made visible.
                if (!playbackHandler.Args.ObsTargetSceneLocked)
                {
                    _sceneSwitcherLabel.SetVisible(x && playbackHandler.Args.ObsSceneSwitcherEnabled);
                }
                else
                {
                    sceneSelector.SetVisible(x && playbackHandler.Args.ObsSceneSwitcherEnabled);
                }
            });

            // One bitmap, one Graphics and the two fonts are reused for every redraw and live as
            // long as the panel. The green fill is overwritten by the first drawProgress call.
            var bitmap = new Bitmap(progressPictureBox.Width, progressPictureBox.Height);
            var g = Graphics.FromImage(bitmap);
            var timeFont = new Font("Segoe UI", 24, FontStyle.Regular);
            var millisecondsFont = new Font("Segoe UI", 16, FontStyle.Regular);
            g.Clear(Color.ForestGreen);
            progressPictureBox.Image = bitmap;

            Action drawProgress = () =>
            {
                g.Clear(Color.Black);

                // The bar's width is the remaining time scaled so that ProgressBarDuration fills
                // the box; for example, 124 px wide with 15 s still left of a 30 s bar gives 62
                // px.
                var barWidth = Convert.ToInt32(playbackHandler.TotalSecondsRemaining * (progressPictureBox.Width / playbackHandler.Args.ProgressBarDuration));

                // When the whole playback is shorter than the bar duration, the bar scales to the
                // playback length so that it starts full: with a 10 s duration and 5 s left, 124 /
                // 10 * 5 = 62. A zero duration is excluded because it would divide by zero.
                if (playbackHandler.Args.ProgressBarDuration > playbackHandler.Duration.TotalSeconds
                    && playbackHandler.Duration.TotalSeconds != 0)
                {
                    barWidth = Convert.ToInt32(playbackHandler.TotalSecondsRemaining * (progressPictureBox.Width / playbackHandler.Duration.TotalSeconds));
                }

                // Red is drawn only when the bar is enabled, playback is running and the countdown
                // has reached the bar window. The rectangle ends at the right edge, so it shrinks
                // toward the right as time runs out.
                if (playbackHandler.Args.ProgressBarEnabled
                    && playbackHandler.TotalSecondsRemaining <= playbackHandler.Args.ProgressBarDuration
                    && playbackHandler.PlaybackActive)
                {
                    g.FillRectangle(Brushes.Red,
                        new Rectangle(progressPictureBox.Width - barWidth, 0, barWidth, progressPictureBox.Height));
                }

                // The time text shifts 20 px right when milliseconds are hidden, and starts at 0
                // when they are shown, leaving room for the smaller digits drawn at x 76.
                g.DrawString(playbackHandler.MinutesSecondsRemaining, timeFont, Brushes.White,
                    new PointF(playbackHandler.Args.ShowMilliseconds ? 0 : 20, -4));

                if (playbackHandler.Args.ShowMilliseconds)
                {
                    g.DrawString($".{playbackHandler.MillisecondsRemaining}", millisecondsFont, Brushes.White,
                        new PointF(76, 7));
                }

                // Reassigning the same bitmap is what makes the picture box show the new drawing.
                progressPictureBox.Image = bitmap;
            };

            // Each tick redraws the whole image.
            playbackHandler.Ticked.Subscribe(_ => progressPictureBox.InvokeIfRequired(drawProgress));

            // During playback, changing scenes and outputs is blocked. When the switcher is on,
            // the label is forced visible, even over a locked selector, so the scene text shows.
            playbackHandler.PlaybackStarted.Subscribe(_ =>
            {
                stopButton.InvokeIfRequired(() => stopButton.Enabled = true);
                sceneSwitcherButton.InvokeIfRequired(() => sceneSwitcherButton.Enabled = false);
                
                if (playbackHandler.Args.ObsSceneSwitcherEnabled)
                {
                    _sceneSwitcherLabel.InvokeIfRequired(() => _sceneSwitcherLabel.Visible = true);
                    sceneSelector.InvokeIfRequired(() => sceneSelector.Enabled = false);
                    sceneLockButton.InvokeIfRequired(() => sceneLockButton.Enabled = false);
                }

                // ForEach here comes from MoreLinq.
                new[] { fileButton, ndiButton, projectorButton }.ForEach(x => x.SetEnabled(false));
            });

            // Redraws once more so the final state replaces the last tick, then re-enables
            // everything that the start disabled.
            playbackHandler.PlaybackEnded.Subscribe(_ =>
            {
                progressPictureBox.InvokeIfRequired(drawProgress);
                
                stopButton.SetEnabled(false);
                
                new Control[] { sceneSwitcherButton, sceneSelector, sceneLockButton, fileButton, ndiButton, projectorButton }
                    .ForEach(x => x.SetEnabled(true));
                
                // Puts back the selector-only view that a locked scene had before PlaybackStarted
                // showed the label.
                if (playbackHandler.Args.ObsTargetSceneLocked)
                {
                    _sceneSwitcherLabel.SetVisible(false);
                }
            });

            playbackHandler.Args.WhenAnyValue(x => x.FileOutputEnabled).Subscribe(fileButton.Toggle);
            playbackHandler.Args.WhenAnyValue(x => x.NdiOutputEnabled).Subscribe(ndiButton.Toggle);
            playbackHandler.Args.WhenAnyValue(x => x.ProjectorOutputEnabled).Subscribe(projectorButton.Toggle);

            // Only a change to ProjectorOutputEnabled runs this check; if it leaves all three
            // outputs off while playback is active, playback is stopped. WhenAnyValue also emits
            // the current value when subscribing, so the check runs once at once.
            playbackHandler.Args.WhenAnyValue(x => x.ProjectorOutputEnabled)
                .Select(b => playbackHandler.Args)
                .Where(x => !x.ProjectorOutputEnabled
                            && !x.NdiOutputEnabled
                            && !x.FileOutputEnabled
                            && playbackHandler.PlaybackActive)
                .Subscribe(b => playbackHandler.Stop());

            #region Events

            // While disconnected, clicking the label starts a new connection attempt.
            disconnectedLabel.Events().MouseClick.Subscribe(b => playbackHandler.ConnectToObsWebSocket());
            // Each toggle button flips its Args flag, and the WhenAnyValue subscriptions above
            // then update the button's look.
            sceneSwitcherButton.Events().MouseClick.Subscribe(b => playbackHandler.Args.ObsSceneSwitcherEnabled = !playbackHandler.Args.ObsSceneSwitcherEnabled);
            sceneSelector.ItemSelected.Subscribe(x => playbackHandler.Args.ObsTargetScene = x);
            sceneLockButton.Events().MouseClick.Subscribe(b => playbackHandler.Args.ObsTargetSceneLocked = !playbackHandler.Args.ObsTargetSceneLocked);
            slowPlaybackButton.Events().MouseClick.Subscribe(b => playbackHandler.SlowPlayback());
            hastenPlaybackButton.Events().MouseClick.Subscribe(b => playbackHandler.HastenPlayback());
            pauseButton.Events().MouseClick.Subscribe(b => playbackHandler.Pause());
            fileButton.Events().MouseClick.Subscribe(b => playbackHandler.Args.FileOutputEnabled = !playbackHandler.Args.FileOutputEnabled);
            ndiButton.Events().MouseClick.Subscribe(b => playbackHandler.Args.NdiOutputEnabled = !playbackHandler.Args.NdiOutputEnabled);
            projectorButton.Events().MouseClick.Subscribe(b => playbackHandler.Args.ProjectorOutputEnabled = !playbackHandler.Args.ProjectorOutputEnabled);
            stopButton.Events().Click.Subscribe(b => playbackHandler.Stop());

            #endregion

            // Replaces the initial green fill with the countdown right away, before any tick
            // arrives.
            drawProgress();
        }

        /// <summary>
        /// A null or empty name shows the placeholder "» ---"; "Intro" becomes "» Intro".
        /// </summary>
        public void SetTargetSceneText(string sceneName)
        {
            _sceneSwitcherLabel.InvokeIfRequired(() =>
                _sceneSwitcherLabel.Text = !string.IsNullOrEmpty(sceneName)
                    ? $"» {sceneName}"
                    : "» ---");
        }
        
        /// <summary>
        /// The arrow sits after the name, so "Intro" becomes "Intro «", but a null or empty name
        /// falls back to the same "» ---" placeholder as the target text.
        /// </summary>
        public void SetReturnSceneText(string sceneName)
        {
            _sceneSwitcherLabel.InvokeIfRequired(() =>
                _sceneSwitcherLabel.Text = !string.IsNullOrEmpty(sceneName)
                    ? $"{sceneName} «"
                    : "» ---");
        }
    }
}
