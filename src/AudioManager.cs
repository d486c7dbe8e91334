using UnityEngine;

/// <summary>
/// Plays the game's sounds: one-shot effects, the looping dig sound and the music, each on its own
/// source. Sounds stay silent while GlobalData.soundSwitch is off.
/// </summary>
public class AudioManager : MonoInstance<AudioManager>
{
	public AudioSource soundSource;

	public AudioSource digSource;

	public AudioSource musicSource;

	public AudioClip blockWaterClip;

	public AudioClip buttonClip;

	public AudioClip arrowHitClip;

	public AudioClip dungeonMusicClip;

	/// <summary>
	/// Indexed by DiggingType.
	/// </summary>
	public AudioClip[] digClips;

	/// <summary>
	/// Indexed by DiggingType.
	/// </summary>
	public AudioClip[] digFinishClips;

	/// <summary>
	/// Indexed by ProjectileType.
	/// </summary>
	public AudioClip[] magicHitClips;

	public void PlayBlockWater()
	{
		this.Play(this.soundSource, this.blockWaterClip);
	}

	public void PlayButtonSound()
	{
		this.Play(this.soundSource, this.buttonClip);
	}

	public void PlayArrowHitAudio()
	{
		this.Play(this.soundSource, this.arrowHitClip);
	}

	public void PlayAnimalAudio(AudioClip clip)
	{
		this.Play(this.soundSource, clip);
	}

	public void PlayMagicHit(ProjectileType type)
	{
		this.Play(this.soundSource, AudioManager.Get(this.magicHitClips, (int)type));
	}

	public void PlayDigAudio(DiggingType material)
	{
		this.Play(this.digSource, AudioManager.Get(this.digClips, (int)material));
	}

	public void StopDigAudio()
	{
		if (this.digSource != null)
		{
			this.digSource.Stop();
		}
	}

	public void PlayDigFinishAudio(DiggingType material)
	{
		this.Play(this.soundSource, AudioManager.Get(this.digFinishClips, (int)material));
	}

	public void PlayDungeonMusic()
	{
		this.Play(this.musicSource, this.dungeonMusicClip);
	}

	public void StopDungeonMusic()
	{
		if (this.musicSource != null)
		{
			this.musicSource.Stop();
		}
	}

	private static AudioClip Get(AudioClip[] clips, int index)
	{
		return clips != null && index >= 0 && index < clips.Length ? clips[index] : null;
	}

	private void Play(AudioSource source, AudioClip clip)
	{
		if (source == null || clip == null || !GlobalData.soundSwitch)
		{
			return;
		}
		source.clip = clip;
		source.Play();
	}
}
