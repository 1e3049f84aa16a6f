/*
 * Acts as a bus of Rx subjects for playback commands: each method pushes one value to its subject
 * for subscribers such as MediaPlayerController to act on, and Slow and Hasten always send a 0.1
 * step.
 */
using System;
using System.Reactive;
using System.Reactive.Subjects;

namespace Bramevel.Types;

public class PlaybackActions
{
    public Subject<Uri> Started = new();
    public Subject<Unit> Stopped = new();
    public Subject<Unit> Paused = new();
    public Subject<float> Slowed = new();
    public Subject<float> Hastened = new();

    public void Start(Uri uri)
    {
        Started.OnNext(uri);
    }

    public void Stop()
    {
        Stopped.OnNext(Unit.Default);
    }

    public void Pause()
    {
        Paused.OnNext(Unit.Default);
    }

    public void Slow()
    {
        Slowed.OnNext(0.1f);
    }

    public void Hasten()
    {
        Hastened.OnNext(0.1f);
    }
}
