/*
 * An output with identity, playback settings and a file. Clips can be queued and dequeued, and the
 * output can be played.
 */
using System;

namespace Bramevel.Types;

public interface IOutput
{
	Guid Id { get; set; }
	int Index { get; set; }
	string Name { get; set; }
	OutputArgs Args { get; set; }
	bool AutomaticPlayback { get; set; }
	string PlaybackScene { get; set; }
	string DisplayName { get; }
	string Path { get; }
	OutputFile OutputFile { get; set; }
	void QueueClip(Clip clip);
	void DequeueClip(Clip clip);
	void Play();
}
