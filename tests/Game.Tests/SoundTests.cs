/*
 * Drives the audio manager in a level: music playing at 0.35, dash sounds, a fade out to silence,
 * a fade in of another track, stopping, and a fade in being ignored once music is disabled.
 */
using UnityEngine;
using Xunit;

public class SoundTests : Session
{
	[Fact]
	public void EffectsAndMusicPlayFadeAndStop()
	{
		StartLevel();
		SCR_AudioManager audio = Find<SCR_AudioManager>("Main Camera");
		AudioSource music = Find<AudioSource>("BGM_Music3");
		AudioSource win = Find<AudioSource>("BGM_WinMusic");
		Assert.True(music.isPlaying);
		Assert.Equal(0.35f, music.volume);
		Run("swipe");
		Assert.True(Find<AudioSource>("SFX_Dash00").isPlaying);
		audio.PlayClip("Dash");
		// A second dash clip played straight after the swipe's dash sounds on the second dash
		// source.
		Assert.True(Find<AudioSource>("SFX_Dash01").isPlaying);

		audio.FadeOut();
		Wait(0.35f);
		// The fade is part way at 0.35 seconds and reaches zero by 0.85 seconds.
		Assert.InRange(music.volume, 0.15f, 0.2f);
		Wait(0.5f);
		Assert.Equal(0f, music.volume);
		// Fading in another track stops the current one and starts the new one at zero volume.
		audio.FadeIn("WinMusic");
		Assert.False(music.isPlaying);
		Assert.Equal(0f, win.volume);
		Wait(1f);
		// After one second the new track is back at the 0.35 music volume.
		Assert.InRange(win.volume, 0.35f, 0.36f);
		audio.StopMusic();
		Assert.False(win.isPlaying);

		OptionsManager.Instance.IsMusicEnabled = false;
		audio.FadeIn("WinMusic");
		// With music disabled in the options, a fade in does not start the track.
		Assert.False(win.isPlaying);
	}
}
