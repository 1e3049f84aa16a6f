/*
 * Counts a duration down with a Stopwatch and a 10 ms System.Timers ticker. Each tick raises
 * Ticked, and the first tick after the elapsed time passes the duration calls Stop, which raises
 * Stopped. A zero duration marks the timer as idle. Pausing stops only the stopwatch, so ticks
 * keep coming while paused.
 */
using System;
using System.Diagnostics;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Timers;
using ReactiveUI;
using Timer = System.Timers.Timer;

namespace Bramevel.Types
{
    public class PlaybackTimer : ReactiveObject
    {
        public TimeSpan Duration => _duration;

        /// <summary>
        /// Example: 58 s with 20,500 ms elapsed leaves 37.5 s; an idle timer reports zero.
        /// </summary>
        public TimeSpan TimeRemaining 
            => _duration == TimeSpan.Zero 
                ? TimeSpan.Zero 
                : _duration.Subtract(TimeSpan.FromMilliseconds(_stopwatch.ElapsedMilliseconds));

        private readonly Stopwatch _stopwatch = new Stopwatch();
        /// <summary>
        /// Without a synchronizing object, its ticks, and so Ticked and the automatic Stop, arrive
        /// on thread-pool threads.
        /// </summary>
        private readonly Timer     _ticker    = new Timer(10);
        private          TimeSpan  _duration  = TimeSpan.Zero;

        public readonly Subject<Unit> Ticked   = new Subject<Unit>();
        public readonly Subject<Unit> Started  = new Subject<Unit>();
        public readonly Subject<Unit> Stopped  = new Subject<Unit>();

        public PlaybackTimer()
        {
           Observable.FromEventPattern(_ticker, "Elapsed").Subscribe(_ => Ticked.OnNext(Unit.Default));
           Ticked.Where(_ => _stopwatch.Elapsed > _duration).Subscribe(_ => Stop());
        }

        public void Start(TimeSpan duration, TimeSpan? endBuffer = null)
        {
            // A zero or negative duration leaves the timer as it was and raises nothing.
            if (duration <= TimeSpan.Zero) return;
            // A running or paused timer restarts from zero.
            _stopwatch.Reset();
            
            _duration = duration;
            _stopwatch.Start();
            _ticker.Start();
            Started.OnNext(Unit.Default);
        }

        /// <summary>
        /// Holds or resumes the countdown, as the players' Pause holds or resumes the clip. An idle
        /// timer stays idle.
        /// </summary>
        public void Pause()
        {
            if (_stopwatch.IsRunning) _stopwatch.Stop();
            else if (_duration != TimeSpan.Zero) _stopwatch.Start();
        }

        public void Stop()
        {
            _ticker.Stop();
            _stopwatch.Reset();
            _duration = TimeSpan.Zero;
            // Raised on every call, even when the timer is already idle.
            Stopped.OnNext(Unit.Default);
        }
    }
}
