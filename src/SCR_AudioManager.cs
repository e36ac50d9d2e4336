/*
 * Awake builds a pool of AudioSources for each sound effect and one looping AudioSource for each
 * music track. All are marked DontDestroyOnLoad, parented under the "Scripts" object and keyed by
 * their configured names. A sound effect plays on the first idle source in its pool. musicName
 * tracks the current music, and the play, fade and stop calls stop the previous track before
 * switching. Update ramps volume for fades using unscaled time, so fades still run when timeScale
 * is 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class SCR_AudioManager : MonoBehaviour
{
	public SoundEffectInfo[] soundEffects;
	public MusicInfo[] backgroundMusic;

	private string musicName = string.Empty;
	private bool isFadingOut;
	private bool isFadingIn;

	private Transform audioParent;

	/// <summary>
	/// Adding a duplicate name throws in Awake, and looking up an unknown name in PlayClip or
	/// PlayMusic throws KeyNotFoundException.
	/// </summary>
	private Dictionary<string, AudioSource[]> sounds = new Dictionary<string, AudioSource[]>();
	private Dictionary<string, AudioSource> music    = new Dictionary<string, AudioSource>();

	void Awake()
	{
		isFadingOut = false;
		isFadingIn = false;

		audioParent = GameObject.Find("Scripts").transform;

		for (int i = 0; i < soundEffects.Length; i++)
		{
			AudioSource[] poolSounds = new AudioSource[soundEffects[i].poolSize];

			for (int j = 0; j < poolSounds.Length; j++)
			{
				GameObject soundObj		   = new GameObject();
				// The index is padded to two digits, so a sound called "Jump" with a pool of 3
				// gives SFX_Jump00, SFX_Jump01 and SFX_Jump02.
				soundObj.name			   = "SFX_" + soundEffects[i].name + j.ToString("00");
				poolSounds[j] 			   = soundObj.AddComponent<AudioSource>();
				poolSounds[j].clip 		   = soundEffects[i].clip;
				// AudioListener.volume therefore does not scale these sources.
				poolSounds[j].ignoreListenerVolume = true;

				DontDestroyOnLoad(soundObj);

				//Put the audio source to the audio group to be parent by AudioManager
				soundObj.transform.parent = audioParent;
			}

			sounds.Add(soundEffects[i].name, poolSounds);
		}

		for (int i = 0; i < backgroundMusic.Length; i++)
		{
			GameObject musicObj	= new GameObject();
			musicObj.name		= "BGM_" + backgroundMusic[i].name;
			AudioSource musicSrc= musicObj.AddComponent<AudioSource>();
			musicSrc.clip 		= backgroundMusic[i].clip;
			musicSrc.ignoreListenerVolume = true;
			// This starting volume is replaced on play: PlayMusic sets 0.35, and FadeIn starts at
			// 0 and rises to 0.35.
			musicSrc.volume		= 0.5f;
			musicSrc.loop		= true;

			DontDestroyOnLoad(musicObj);

			//Put the audio source to the audio group to be parent by AudioManager
			musicObj.transform.parent = audioParent;

			music.Add(backgroundMusic[i].name, musicSrc);
		}
	}

	/// <summary>
	/// When every source in the pool is busy the request is dropped, so the pool size caps how many
	/// copies overlap. A pool size of 0 never plays.
	/// </summary>
	public void PlayClip(string name)
	{
		if (Singleton<OptionsManager>.Instance.IsSFXEnabled)
		{
			for (int i = 0; i < sounds[name].Length; i++)
			{
				if (!sounds[name][i].isPlaying)
				{
					sounds[name][i].Play();
					return;
				}
			}
		}
	}

	/// <summary>
	/// Stops the current track first, so calling again with the same name restarts it from the
	/// beginning. Clearing both fade flags stops a running fade from changing the new track's
	/// volume.
	/// </summary>
	public void PlayMusic(string name)
	{
		if (Singleton<OptionsManager>.Instance.IsMusicEnabled)
		{
			if (!string.IsNullOrEmpty(musicName))
			{
				music[musicName].Stop();
			}

			if (!string.IsNullOrEmpty(name))
			{
				music[name].volume = 0.35f;
				isFadingOut = false;
				isFadingIn  = false;
				musicName = name;
				music[name].Play();
			}
		}
	}

	/// <summary>
	/// Only raises the flag; Update lowers the volume. The track keeps playing at 0 and musicName
	/// stays set.
	/// </summary>
	public void FadeOut()
	{
		if (!string.IsNullOrEmpty(musicName))
		{
			isFadingOut = true;
			isFadingIn = false;
		}
	}

	public void FadeIn(string name)
	{
		if (Singleton<OptionsManager>.Instance.IsMusicEnabled)
		{
			if (!string.IsNullOrEmpty(name))
			{
				if (!string.IsNullOrEmpty(musicName))
				{
					music[musicName].Stop();
				}

				musicName = name;
				music[musicName].volume = 0;
				music[musicName].Play();

				isFadingOut = false;
				isFadingIn = true;
			}
		}
	}

	public void StopMusic()
	{
		if (!string.IsNullOrEmpty(musicName))
		{
			music[musicName].Stop();
			musicName = string.Empty;
			isFadingOut = false;
			isFadingIn = false;
		}
	}

	void Update()
	{
		//Fade the current music out or in
		if (!string.IsNullOrEmpty(musicName))
		{
			if (isFadingOut)
			{
				// The volume changes by 0.5 per real second, so going from 0.35 to 0, or from 0 to
				// 0.35, takes about 0.7 s. The final step can overshoot slightly, for example 0.34
				// + 0.02 = 0.36.
				music[musicName].volume -= 0.5f * Time.unscaledDeltaTime;
				
				if (music[musicName].volume <= 0)
				{
					isFadingOut = false;
				}
			}
			else if (isFadingIn)
			{
				music[musicName].volume += 0.5f * Time.unscaledDeltaTime;
				
				if (music[musicName].volume >= 0.35f)
				{
					isFadingIn = false;
				}
			}
		}
	}

	/// <summary>
	/// These inspector entries are turned into AudioSources in Awake, using the pool size for sound
	/// effects.
	/// </summary>
	[System.Serializable]
	public class SoundEffectInfo
	{
		public string name;
		public AudioClip clip;
		public int poolSize;
	}

	[System.Serializable]
	public class MusicInfo
	{
		public string name;
		public AudioClip clip;
	}
}
