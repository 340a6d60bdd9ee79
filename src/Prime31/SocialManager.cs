/*
 * Declares Twitter entry points (init, login, login check, post) and handlers for login, request
 * and tweet-sheet events. Every method body is empty except TwitterIsLogedIn, which always returns
 * false. Callers therefore always see a logged-out state, and the other calls have no effect.
 */
using UnityEngine;

namespace Prime31
{
	public class SocialManager : MonoBehaviour
	{
		private bool isLoginRequestSent;
		private bool isTwitterLogInRequestSent;
		private bool isTweetPopUpShown;

		void Start ()
		{
		}
	
		void Update ()
		{
 
		}

		#region Unity lifecycle

		void OnEnable()
		{
		}

		void OnDisable()
		{
		}

		void loginSucceeded(string username)
		{
		}


		void twitterInitializedEvent()
		{
		}


		void loginFailed( string error )
		{
		}


		void requestDidFailEvent( string error )
		{
		}


		void requestDidFinishEvent( object result )
		{
		}

		void tweetSheetCompletedEvent(bool didSucceed)
		{
		}

		#endregion

		public void TwitterInit()
		{
		}


		public void TwitterLogin()
		{
		}


		public bool TwitterIsLogedIn()
		{
			return false;
		}

		public void TwitterPostStatus( string status )
		{
		}
	}
}
