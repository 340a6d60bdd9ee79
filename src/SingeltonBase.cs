using UnityEngine;

/// <summary>
/// Base of the managers that live once: Instance is the scene's one T. The first one keeps itself
/// across scene loads; a copy that a later load of the menu scene brings is destroyed.
/// </summary>
public class SingeltonBase<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;

	public static T Instance
	{
		get
		{
			if (!instance)
				instance = FindObjectOfType<T>();
			return instance;
		}
	}

	/// <summary>
	/// False for a duplicate, which is destroyed before it runs anything else.
	/// </summary>
	protected bool RegisterInstance()
	{
		if (instance && instance != this)
		{
			Destroy(gameObject);
			return false;
		}
		instance = this as T;
		DontDestroyOnLoad(gameObject);
		return true;
	}

	protected virtual void Awake()
	{
		RegisterInstance();
	}
}
