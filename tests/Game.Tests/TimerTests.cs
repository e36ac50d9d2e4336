/*
 * Drives a Timer frame by frame under the test host and checks when it reports, when it fires, and
 * how Restart and a repeated Start reset it.
 */
using UnityEngine;
using Xunit;

public class TimerTests : Session
{
	/// <summary>
	/// Each frame steps the host before the timer's Update runs.
	/// </summary>
	static void Frames(Timer timer, int count)
	{
		for (int i = 0; i < count; i++)
		{
			Host.Step();
			timer.Update();
		}
	}

	[Fact]
	public void TheTimerReportsEachFrameThenFiresOnceAtItsTime()
	{
		int fired = 0;
		int updates = 0;
		Timer timer = new Timer(0.11f, delegate { fired++; }, delegate { updates++; });
		Frames(timer, 10);
		Assert.Equal(0, updates);
		timer.Start();
		Frames(timer, 6);
		Assert.Equal(0, fired);
		Assert.Equal(6, updates);
		Frames(timer, 10);
		Assert.Equal(1, fired);
		// The firing frame does not report, so updates stay at six.
		Assert.Equal(6, updates);
		Assert.False(timer.IsActive);
		Assert.Equal(0f, timer.CurrentTime);
	}

	[Fact]
	public void RestartStopsTheTimerAndStartCountsFromZero()
	{
		int fired = 0;
		Timer timer = new Timer(0.11f, delegate { fired++; });
		timer.Start();
		Frames(timer, 5);
		timer.Restart();
		Frames(timer, 10);
		Assert.Equal(0, fired);
		Assert.False(timer.IsActive);
		Assert.Equal(0f, timer.CurrentTime);
		timer.Start();
		Frames(timer, 5);
		// A second Start counts from zero again, so ten frames in all stay silent and the seventh
		// frame after it fires.
		timer.Start();
		Frames(timer, 5);
		Assert.Equal(0, fired);
		Frames(timer, 2);
		Assert.Equal(1, fired);
	}
}
