using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace CarDerby2017
{
	/// <summary>
	/// Touch buttons set static flags that steering code polls; each press needs its release event
	/// or the flag stays on.
	/// </summary>
	public class HUDMenuListener : MonoBehaviour
	{
		public static bool isReverse = false;
		public static bool isAccel = false;
		public static bool isLeft = false;
		public static bool isRight = false;
		
		public GameObject leftSteerBtn;
		public GameObject rightSteerBtn;
		public GameObject accelerateBtn;

		public GameObject brakeBtn;

		public void onPressAccelerateForward() // Accelerator OnClick
		{
			isAccel = true;
		}

		public void onReleaseAccelerateForward() // Accelerator OnClick Released
		{
			isAccel = false;
		}

		public void onPressBrake() // Brakes OnClick
        {
            // The brake button drives reverse.
            isReverse = true;
        }

		public void onReleaseBrake() // Brakes OnClick Released
		{
			isReverse = false;
		}

		public void onPressTurnLeft() // Left L/R OnClick
		{
			isLeft = true;
		}

		public void onReleaseTurnLeft() // Left L/R OnClick Released
		{				
			isLeft = false;
		}
		public void onPressTurnRight() // Right L/R OnClick
		{
			isRight = true;
		}
		
		public void onReleaseTurnRight() // Right L/R OnClick Released
		{				
			isRight = false;
		}
	}
}
