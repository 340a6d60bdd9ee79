using UnityEngine;

/// <summary>
/// The episode carousel of the level selection: it opens on the newest unlocked episode, and each
/// episode's overlay shows while it is locked.
/// </summary>
public class CarouselEventListenerNew : MonoBehaviour
{
	public GameObject[] episodeLockedOverlays;

	void Start()
	{
		// Counted from the last episode, as NewEpisodeUnlocked reads it: 2 is episode 2, 1 is episode 3.
		UserPrefs.currentFontEpisode = 4 - UserPrefs.unlockedEpisodeNumber;
		updateOverlay();
	}

	public void UnlockEpisdoe(int episode)
	{
		UserPrefs.episodeUnlockArray[episode - 1] = true;
		UserPrefs.isNewEpisodeUnlocked = false;
		UserPrefs.Save();
	}

	public void updateOverlay()
	{
		for (int i = 0; i < episodeLockedOverlays.Length && i < UserPrefs.episodeUnlockArray.Length; i++)
			episodeLockedOverlays[i].SetActive(!UserPrefs.episodeUnlockArray[i]);
	}
}
