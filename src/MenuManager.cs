using System.Collections;
using UnityEngine;

/// <summary>
/// The order of the menus before a level: main menu, level selection, vehicle selection. Past the
/// last one the level loads behind the loading screen.
/// </summary>
public class MenuManager : SingeltonBase<MenuManager>
{
	private static readonly GameManager.GameState[] menuOrder =
	{
		GameManager.GameState.MAINMENU, GameManager.GameState.EPISODEMENU, GameManager.GameState.VEHICLESELECTIONMENU
	};

	public void SwitchNextMenu()
	{
		int index = System.Array.IndexOf(menuOrder, GameManager.Instance.GetCurrentGameState());
		if (index + 1 < menuOrder.Length)
		{
			GameManager.Instance.ChangeState(menuOrder[index + 1]);
		}
		else
		{
			GameManager.Instance.ChangeState(GameManager.GameState.LOADING);
			StartCoroutine(LoadScene(0f));
		}
	}

	public void SwitchPreviousMenu()
	{
		int index = System.Array.IndexOf(menuOrder, GameManager.Instance.GetCurrentGameState());
		GameManager.Instance.ChangeState(menuOrder[Mathf.Max(index - 1, 0)]);
	}

	public IEnumerator LoadScene(float delay)
	{
		yield return new WaitForSeconds(delay);
		Instantiate(Resources.Load("MenusNew/Loading"));
	}
}
