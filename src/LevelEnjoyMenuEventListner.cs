/*
 * Handles the rate-us prompt: it hides the HUD on start, Yes moves the game to the RATEUS state,
 * and No records that the player declined and returns to the previous game state.
 */
using UnityEngine;

public class LevelEnjoyMenuEventListner : MonoBehaviour
{

    private UIPanel hudPanel;

    void Start()
    {
        SubMenusManager.Instance.DisableHud();
    }
    // Update is called once per frame
    void Update()
    {

    }

    public void onClickYes()
    {
        GameManager.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.RATEUS);

    }
    public void onClickNo()
    {
        UserPrefs.RateUsNeverClicked = true;
        GameManager.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.Instance.GetPreviousGameState());
    }
}
