using System;
using System.Collections;
using UnityEngine;
using UnityEngine.AI;

namespace CarDerby2017
{
	[RequireComponent(typeof(NavMeshAgent))]
	[RequireComponent(typeof(ThirdPersonCharacter))]

	public class NavMeshController : MonoBehaviour
	{
		public Transform target;
		private IEnumerator coroutine;

		private Transform frontTarget, backTarget;

		public NavMeshAgent agent
		{ get; private set; }

		public ThirdPersonCharacter character
		{ get; private set; }		

		private void Start()
		{
			agent = GetComponent<NavMeshAgent>();
			character = GetComponent<ThirdPersonCharacter>();
			character.Start();
			
			// The agent moves the body but ThirdPersonCharacter turns it from desiredVelocity.
			agent.updateRotation = false;
			agent.updatePosition = true;

			// One enumerator is reused, also when AssignTarget ran this before the engine's Start;
			// restarting it after it was stopped resumes it where it left off.
			if (coroutine == null)
				coroutine = MoveTowardsTarget();
		}

		public void AssignTarget(Transform targetTransform, Transform frontTargetTransform, Transform backTargetTransform)
		{
			StopAIMovement();

			//To stop null reference exception if target is assigned before start is called to initialise the values
			Start();
			
			target = targetTransform;
			frontTarget = frontTargetTransform;
			backTarget = backTargetTransform;

			agent.enabled = true;
			StartCoroutine(coroutine);			
		}

		public void StopAIMovement()
		{
			// Exceptions are swallowed because this may run before Start has set agent and
			// coroutine.
			try
			{
				StopCoroutine(coroutine);
				//Disabling the agent so it doesnt throw error when the object is removed
				agent.enabled = false;
			}
			catch
			{ }
		}

		private IEnumerator MoveTowardsTarget()
		{
			PersonController agentPersonController = GetComponent<PersonController>();

			agent.enabled = true;
			AgentSetDestination(target.position);
			// make sure the nav mesh has settled before we start using it
			yield return null;

			while (true)
			{
				// walking speed+animation control
				character.Move(agent.desiredVelocity, false, false);
				yield return null;

				// Heads straight for the target from the door side; otherwise to the nearer of the
				// front and back points to walk round.
				if (target)
				{
					if (IsOnTheDoorSide())
						AgentSetDestination(target.position);
					else if (Vector3.SqrMagnitude(transform.position - frontTarget.position) < Vector3.SqrMagnitude(transform.position - backTarget.position))
						AgentSetDestination(frontTarget.position);
					else
						AgentSetDestination(backTarget.position);
				}
				else
				{
					// A destroyed target ends the walk to the car.
					GetComponent<PersonController>().StopWalkingTowardsCar();
				}
			}
		}

		private void AgentSetDestination(Vector3 posToGiveToAgent)
		{
			try
			{
				agent.SetDestination(posToGiveToAgent);
			}
			catch (Exception exc)
			{
				GAManager.Instance.LogErrorEvent(exc.ToString());
				if (GetComponent<PersonController>().personMode == PersonMode.WalkTowardsCar)
				{
					GetComponent<PersonController>().personMode = PersonMode.FreeWalk;
				}
				StopAIMovement();
			}
		}

		private bool IsOnTheDoorSide()
		{
			// Door side means the person lies left of the target along the front point's right
			// axis, with a 0.1 margin.
			if (Vector3.Dot(frontTarget.right, transform.position - target.position) < 0.1f)
				return true;

			return false;
		}
	}
}
