/*
 * Handles the out-of-coins popup's buttons. Home goes to the main-menu state and loads the menu
 * scene by name. No re-enables colliders on the multiplayer vehicle menu when one exists, removes
 * the popup and returns to the previous game state. Store logs a shop event, then branches on the
 * state the popup was raised from: for most of those states it re-enters that state before
 * requesting STORE. The branches differ in what they destroy and in whether they unload assets.
 */
using UnityEngine;

public class LevelOutOfCoins : MonoBehaviour
{

    // Use this for initialization
   
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void HomeButton()
    {
        GameManager.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.MAINMENU);
        Application.LoadLevel("MenusScene");
    }

    public void No()
    {
        // This guard skips the call when the scene has no MultiplayerVehicleMenuManager.
        if(FindObjectOfType<MultiplayerVehicleMenuManager>())
        {
            FindObjectOfType<MultiplayerVehicleMenuManager>().disableColliders(true);
        }
        
        Destroy(gameObject);
        Resources.UnloadUnusedAssets();
        GameManager.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.Instance.GetPreviousGameState());
    }

    public void StoreButton()
    {
        GAManager.Instance.LogDesignEvent("MainMenu:Shop");
        // GetPreviousGameState is called again for each test; for CRASHED and TIMEOVER the popup
        // is destroyed and assets unloaded before that state is re-entered and STORE requested.
        if (GameManager.Instance.GetPreviousGameState() == GameManager.GameState.CRASHED)
        {
            Destroy(gameObject);
            Resources.UnloadUnusedAssets();
            GameManager.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.CRASHED);
            GameManager.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.STORE);
        }
        else if (GameManager.Instance.GetPreviousGameState() == GameManager.GameState.TIMEOVER)
        {
            Destroy(gameObject);
            Resources.UnloadUnusedAssets();
            GameManager.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.TIMEOVER);
            GameManager.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.STORE);
        }
        else if (GameManager.Instance.GetPreviousGameState() == GameManager.GameState.VEHICLESELECTIONMENU)
        {
            // The state is set directly instead of through ChangeState before STORE, and the popup
            // is not destroyed on this branch, nor on the EPISODEMENU one.
            GameManager.Instance.SetCurrentGameState(GameManager.GameState.VEHICLESELECTIONMENU);
            GameManager.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.STORE);
        }
        else if (GameManager.Instance.GetPreviousGameState() == GameManager.GameState.EPISODEMENU)
        {
            GameManager.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.EPISODEMENU);
            GameManager.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.STORE);
        }
        else if (GameManager.Instance.GetPreviousGameState() == GameManager.GameState.MODESELECTIONMENU)
        {
            // From mode selection, the object tagged ModeSelectionMenu is destroyed instead of
            // this popup.
            Destroy(GameObject.FindGameObjectWithTag("ModeSelectionMenu"));
            Resources.UnloadUnusedAssets();
            GameManager.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.MODESELECTIONMENU);
            GameManager.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.STORE);
        }
        else
        {
            // Any other previous state just removes the popup and opens the store, without
            // unloading assets.
            Destroy(gameObject);
            GameManager.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.STORE);
        }
    }
}
