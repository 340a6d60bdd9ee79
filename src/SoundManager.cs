using UnityEngine;

/// <summary>
/// Plays the game's sounds. Its own AudioSource is the music; MUTESOUND and UNMUTESOUND mute and
/// unmute every source under it; it starts muted when the saved UserPrefs.isSound is off. Callers keep
/// UserPrefs.isSound themselves.
/// </summary>
public class SoundManager : SingeltonBase<SoundManager>
{
	public AudioSource buttonClickSound;
	public AudioSource applauseSound;
	public AudioSource levelSuccessSound;
	public AudioSource levelFailSound;
	public AudioSource vehicleStartSound;
	public AudioSource vehicleEngineSoundSource;

	void Start()
	{
		SetMute(!UserPrefs.isSound);
	}

	public void PlaySound(GameManager.SoundState sound)
	{
		switch (sound)
		{
		case GameManager.SoundState.MUTESOUND:
			SetMute(true);
			break;
		case GameManager.SoundState.UNMUTESOUND:
			SetMute(false);
			break;
		case GameManager.SoundState.BUTTONCLICKSOUND:
			Play(buttonClickSound);
			break;
		case GameManager.SoundState.APPLAUSESOUND:
			Play(applauseSound);
			break;
		case GameManager.SoundState.LEVELSUCCESSSOUND:
			Play(levelSuccessSound);
			break;
		case GameManager.SoundState.LEVELFAILSOUND:
			Play(levelFailSound);
			break;
		case GameManager.SoundState.VEHICLESTARTSOUND:
			Play(vehicleStartSound);
			break;
		}
	}

	void Play(AudioSource source)
	{
		if (source && UserPrefs.isSound)
			source.Play();
	}

	void SetMute(bool mute)
	{
		foreach (AudioSource source in GetComponentsInChildren<AudioSource>(true))
			source.mute = mute;
	}

	public void PlayVehicleSound()
	{
		vehicleEngineSoundSource.Play();
	}

	public void StopLevelCompleteSound()
	{
		levelSuccessSound.Stop();
	}
}
