/*
 * Runs playback across several outputs: a countdown, two VLC players (one sending video and audio
 * to NDI, one shown in a projector window), an optional file copy and OBS scene switching. Start
 * begins the countdown and the media. When the countdown's Stopped fires while playback is active,
 * Stop runs, returns OBS to its previous scene and stops the media either at once or after the end
 * buffer, which a 10 ms ticker and a stopwatch time. PlaybackActive gates the forwarded ticks and
 * the automatic stop, and the three subjects let other code follow along.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Timers;
using System.Windows.Forms;
using Bramevel.Controls;
using LibVLCSharp.Shared;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Timer = System.Timers.Timer;

namespace Bramevel.Types
{
    public class PlaybackHandler : ReactiveObject
    {
        private readonly ObsSceneSwitcher      _obs;
        private readonly MediaPlayerController _ndi;
        private readonly MediaPlayerController _projector;

        public readonly  PlaybackArgs          Args;

        private readonly PlaybackTimer _timer               = new PlaybackTimer();
        /// <summary>
        /// Polls the end buffer every 10 ms, separately from the countdown's own ticker.
        /// </summary>
        private readonly Timer         _ticker              = new Timer { Interval = 10 };
        private readonly Stopwatch     _endBufferStopwatch  = new Stopwatch();
        /// <summary>
        /// The one action source handed to both controllers; this class sends its start, stop,
        /// pause and speed calls only through it.
        /// </summary>
        private readonly PlaybackActions _playbackActions   = new PlaybackActions();

        public readonly Subject<Unit> PlaybackStarted       = new Subject<Unit>();
        public readonly Subject<Unit> PlaybackEnded         = new Subject<Unit>();
        public readonly Subject<Unit> Ticked                = new Subject<Unit>();
        
        [Reactive] public bool        ObsIsConnected { get; private set; }

        public bool       PlaybackActive             { get; private set; }
        public TimeSpan   Duration                   => _timer.Duration;
        public double     TotalSecondsRemaining      => _timer.TimeRemaining.TotalSeconds;
        /// <summary>
        /// Minutes component only, so 1 h 2 min 5 s shows as "02:05".
        /// </summary>
        public string     MinutesSecondsRemaining    => _timer.TimeRemaining.ToString(@"mm\:ss");
        public string     MillisecondsRemaining      => _timer.TimeRemaining.ToString(@"fff");

        public PlaybackHandler(PlaybackArgs args, ObsSceneSwitcher obs)
        {
            Args = args;
            _obs = obs;

            // This instance's video and audio go to NDI; the projector's instance keeps VLC's
            // default outputs.
            var ndi      = new LibVLC("--vout=NDI", "--aout=NDI");
            var normal   = new LibVLC();

            _ndi         = new MediaPlayerController(ndi,    _playbackActions);
            _projector   = new MediaPlayerController(normal, _playbackActions);

            var projectorForm = new ProjectorForm(_projector);
            
            Args.WhenAnyValue(x => x.NdiOutputEnabled)       .Subscribe(x => { _ndi.Enabled = x; });
            Args.WhenAnyValue(x => x.ProjectorOutputEnabled) .Subscribe(x => { _projector.Enabled = x; projectorForm.SetVisible(x); });
            // Hiding the window clears the setting, which disables the projector player through
            // the line above; setting false again raises no change, so the two subscriptions don't
            // loop.
            projectorForm.Events().VisibleChanged            .Where(_ => !projectorForm.Visible).Subscribe(_ => Args.ProjectorOutputEnabled = false);
            
            _obs.WhenAnyValue(x => x.IsConnected).Subscribe(x => { ObsIsConnected = x; });
            
            _timer.Ticked.Where(_ => PlaybackActive).Subscribe(Ticked.OnNext);
            // The countdown running out ends playback here.
            _timer.Stopped.Where(_ => PlaybackActive).Subscribe(_ => Stop());

            _ticker.Elapsed += (_, _) =>
            {
                // Once the stopwatch isn't running the ticker shuts itself off; after a finished
                // buffer this happens on the following tick.
                if (!_endBufferStopwatch.IsRunning) _ticker.Stop();
                
                // Example: with 2000 ms, ticks return early until the stopwatch passes 2 s, then
                // the media stops.
                if (_endBufferStopwatch.Elapsed < TimeSpan.FromMilliseconds(Args.ObsEndBufferDuration)) return;
                _endBufferStopwatch.Stop();
                _endBufferStopwatch.Reset();
                _playbackActions.Stop();
            };
        }

        public void Start(OutputBase output) => Start(output.Sequence, output.PlaybackScene, output.Path);

        public void Start(Sequence sequence, string targetScene = null, string outputPath = null)
        {
            // An unencoded sequence plays nothing and raises nothing.
            if (!sequence.Encoded) return;
            
            PlaybackActive = true;
            // A previous playback's end buffer ends here, so its stop doesn't reach the new media.
            _ticker.Stop();
            _endBufferStopwatch.Reset();
            // The countdown ends early by the end buffer, so the scene switches back while the
            // clip still plays. Example: a 60 s sequence with 2000 ms gives a 58 s timer and media
            // stopping near 60 s. A buffer at least as long as the sequence is not taken off, so
            // the countdown runs the whole sequence.
            _timer.Start(sequence.Duration - (Args.ObsEndBufferEnabled && Args.ObsEndBufferDuration < sequence.Duration.TotalMilliseconds ? TimeSpan.FromMilliseconds(Args.ObsEndBufferDuration) : TimeSpan.Zero));
            _playbackActions.Start(sequence.Uri);

            // The encoded file is copied over any file already at outputPath, with its folder
            // created first.
            if (Args.FileOutputEnabled && !string.IsNullOrEmpty(outputPath))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(outputPath));
                File.Copy(sequence.Uri.LocalPath, outputPath, true);
            }

            if (Args.ObsTargetSceneLocked)
                targetScene = Args.ObsTargetScene;
            
            // A null scene falls back to ObsTargetScene, so Start(sequence) alone switches to the
            // configured scene.
            if (Args.ObsSceneSwitcherEnabled)
                _obs.SwitchToScene(targetScene ?? Args.ObsTargetScene);
            
            PlaybackStarted.OnNext(Unit.Default);
        }

        public void Stop()
        {
            // Repeat calls do nothing.
            if (!PlaybackActive) return;
            
            // Cleared before _timer.Stop, so the Stopped event that call raises is filtered out
            // and doesn't call Stop again.
            PlaybackActive = false;
            _timer.Stop();
            PlaybackEnded.OnNext(Unit.Default);
           
            // The scene returns at once, even while the end buffer lets the media run on.
            if (Args.ObsSceneSwitcherEnabled)
               _obs.ReturnToPreviousScene();

            if (Args.ObsEndBufferEnabled)
            {
                _endBufferStopwatch.Start();
                _ticker.Start();
            }
            else
            {
                _playbackActions.Stop();
            }
        }

        /// <summary>
        /// Holds or resumes the countdown and passes Pause on to the players.
        /// </summary>
        public void Pause()            { _timer.Pause(); _playbackActions.Pause(); }
        public void SlowPlayback()     => _playbackActions.Slow();
        public void HastenPlayback()   => _playbackActions.Hasten();
        public void ConnectToObsWebSocket() => _obs.TryObsConnect();
    }   
}
