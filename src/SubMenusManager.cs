using UnityEngine;

/// <summary>
/// Holds the level's HUD, which registers itself, and shows, hides or removes it for the menus
/// over the level.
/// </summary>
public class SubMenusManager : SingeltonBase<SubMenusManager>
{
	public GameObject background;
	[HideInInspector]
	public GameObject hud;

	/// <summary>
	/// A level registers its HUD once, as it starts; its tutorial or 3-2-1 start begins here.
	/// </summary>
	public void SetHud(GameObject newHud)
	{
		hud = newHud;
		newHud.GetComponent<HUDMenuEventListner>().StartTutorial();
	}

	public void EnableHud()
	{
		if (hud)
			hud.SetActive(true);
	}

	public void DisableHud()
	{
		if (hud)
			hud.SetActive(false);
	}

	public void DestroyHud()
	{
		if (hud)
			Destroy(hud);
	}

	public void EnableBackground()
	{
		if (background)
			background.SetActive(true);
	}
}
