/*
 * Shows the new-episode-unlocked popup and, on OK, tells the carousel menu to unlock an episode
 * and refresh its overlay.
 */
using UnityEngine;

public class NewEpisodeUnlocked : MonoBehaviour
{
    public UILabel lblEpisodeName;
    // Use this for initialization
    void Start()
    {
        // Episode numbers 2 and 3 both clear the label; any other value leaves its existing text.
        if (UserPrefs.unlockedEpisodeNumber == 2)
        {
            lblEpisodeName.text = string.Empty;
        }
        else if (UserPrefs.unlockedEpisodeNumber == 3)
        {
            lblEpisodeName.text = string.Empty;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void LevelUnlockedOk()
    {
        // Index 1 unlocks episode 3 and index 2 unlocks episode 2; index 0 and any other value do
        // nothing. Each call finds the carousel by tag again.
        if (UserPrefs.currentFontEpisode == 0) {
				
		} else if (UserPrefs.currentFontEpisode == 1) {
			GameObject.FindGameObjectWithTag ("CarouselMenu").GetComponent<CarouselEventListenerNew> ().UnlockEpisdoe (3);
			GameObject.FindGameObjectWithTag ("CarouselMenu").GetComponent<CarouselEventListenerNew> ().updateOverlay ();
		} else if (UserPrefs.currentFontEpisode == 2) {
			GameObject.FindGameObjectWithTag ("CarouselMenu").GetComponent<CarouselEventListenerNew> ().UnlockEpisdoe (2);
			GameObject.FindGameObjectWithTag ("CarouselMenu").GetComponent<CarouselEventListenerNew> ().updateOverlay ();
		}
    }
}
