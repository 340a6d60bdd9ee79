/*
 * Shows the given text in a label, and clicking the cross destroys the popup.
 */
using UnityEngine;

public class IAPResultHandler : MonoBehaviour
{
	public UILabel msg;

	void Start ()
	{

	}

	public void SetText (string text)
	{
		msg.text = text;
	}

	public void OnClickCross ()
	{
		Destroy (gameObject);
	}
}
