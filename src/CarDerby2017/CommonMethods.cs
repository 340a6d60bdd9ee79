/*
 * Answers arena-geometry questions for the one registered instance. It checks whether a point is
 * inside the play area, which is either a rectangle set by two marker transforms or a circle or
 * ring around a center. It also measures angles and distances on the XZ plane, picks waypoints
 * around the circle and destroys objects after a delay. Awake caches the center, and Start squares
 * the radii and reads the rectangle corners and the scene type from ManagerOperations.instance, so
 * the boundary and waypoint queries give meaningful results only after Start has run.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

namespace CarDerby2017
{
	public class CommonMethods : MonoBehaviour
	{
		public static CommonMethods instance;

		public Transform centerTransform;
		private Vector3 centerPosition;
		public float minHeight;

		public float outerBoundaryDistanceFromCenter;
		public float innerBoundaryDistanceFromCenter;

		public Transform rectArenaMaxTrans, rectArenaMinTrans;

		/// <summary>
		/// Squared radii let boundary checks compare against GetSquareDistanceFromCenter without
		/// taking a square root.
		/// </summary>
		private float outerBoundarySquareDistanceFromCenter, innerBoundarySquareDistanceFromCenter;
		private float rectMaxX, rectMinX;
		private float rectMaxZ, rectMinZ;

		[HideInInspector]
		public float circleDistanceFromCenter;
		public float sightDistance;
		private SceneType managerOperationSceneType;

		private void Start()
		{
			outerBoundarySquareDistanceFromCenter = outerBoundaryDistanceFromCenter * outerBoundaryDistanceFromCenter;
			innerBoundarySquareDistanceFromCenter = innerBoundaryDistanceFromCenter * innerBoundaryDistanceFromCenter;

			// This is the mid radius of the ring; an outer radius of 50 and an inner radius of 30
			// give 40.
			circleDistanceFromCenter = (outerBoundaryDistanceFromCenter + innerBoundaryDistanceFromCenter) * .5f;

			if (rectArenaMaxTrans)
			{
				rectMaxX = rectArenaMaxTrans.position.x;
				rectMaxZ = rectArenaMaxTrans.position.z;
			}

			if (rectArenaMinTrans)
			{
				rectMinX = rectArenaMinTrans.position.x;
				rectMinZ = rectArenaMinTrans.position.z;
			}

			// The scene type is read once here; the circular-versus-disc check further down reads
			// ManagerOperations.instance.sceneType again at call time.
			managerOperationSceneType = ManagerOperations.instance.sceneType;
		}

		public void DestroyGameObjecUsingCoroutine(GameObject objectToBeDestroyed, float initialDelay)
		{
			StartCoroutine(DestroyGameObject(objectToBeDestroyed, initialDelay));
		}

		public IEnumerator DestroyGameObject(GameObject objectToBeDestroyed, float initialDelay)
		{
			yield return new WaitForSeconds(initialDelay);
			Destroy(objectToBeDestroyed);
		}

		/// <summary>
		/// Steps 20 degrees around the center from the car's current angle. Clockwise lowers the
		/// angle and pushes the radius out to 1.1 times the mid circle; the other direction raises
		/// it and pulls in to 0.9 times. For example, at angle 90 with a mid radius of 40,
		/// clockwise gives 70 degrees and radius 44, so the point is about (15.0, 0, 41.3) plus the
		/// center.
		/// </summary>
		public Vector3 NextLocation(bool isClockwise, Transform carTransform)
		{
			float degreeAngle = AngleFromCenter(carTransform);
			Vector3 nextWayPoint;

			if (isClockwise)
			{
				degreeAngle -= 20;

				degreeAngle = DegreeToRadian(degreeAngle);

				nextWayPoint = 1.1f * circleDistanceFromCenter * new Vector3(Mathf.Cos(degreeAngle), 0, Mathf.Sin(degreeAngle));
			}
			else
			{
				degreeAngle += 20;

				degreeAngle = DegreeToRadian(degreeAngle);

				nextWayPoint = 0.9f * circleDistanceFromCenter * new Vector3(Mathf.Cos(degreeAngle), 0, Mathf.Sin(degreeAngle));
			}

			nextWayPoint += centerPosition;
			return nextWayPoint;
		}

		public float DegreeToRadian(float degreeAngle)
		{
			return degreeAngle * Mathf.PI / 180;
		}

		public float AngleFromCenter(Transform carTransform)
		{
			Vector3 sourceVector = carTransform.position - centerPosition;
			// Vector2.Angle is unsigned and runs 0 to 180, so the z sign below maps the lower half
			// to 180 to 360; the direction (0, -1) gives 90, which becomes 270.
			float degreeAngle = Vector2.Angle(new Vector2(1, 0), new Vector2(sourceVector.x, sourceVector.z));

			if (sourceVector.z < 0)
			{
				return 360 - degreeAngle;
			}
			else
			{
				return degreeAngle;
			}
		}

		public static bool RandomBool(float trueProbability)
		{
			// Random.Range returns a value from 0 to 1, so a probability at or below 0 practically
			// never gives true and one above 1 always does.
			if (Random.Range(0f, 1f) < trueProbability)
				return true;
			else
				return false;
		}

		/// <summary>
		/// Rectangle scenes use strict inequalities, so a point exactly on an edge counts as
		/// outside. In Circular scenes the point must lie between the inner and outer radii. In any
		/// other scene type, anything inside the outer radius passes.
		/// </summary>
		public bool IsWithInTheBoundries(Vector3 ObjectPos)
		{
			if (managerOperationSceneType == SceneType.Rectangle)
			{
				if (ObjectPos.x < rectMaxX && ObjectPos.x > rectMinX && ObjectPos.z < rectMaxZ && ObjectPos.z > rectMinZ)
					return true;
				else
					return false;
			}
			else
			{
				float distanceFromCenter = GetSquareDistanceFromCenter(ObjectPos);

				if (distanceFromCenter < outerBoundarySquareDistanceFromCenter)
				{
					if (ManagerOperations.instance.sceneType == SceneType.Circular)
					{
						if (distanceFromCenter > innerBoundarySquareDistanceFromCenter)
							return true;
						else
							return false;
					}
					else
						return true;
				}
				else
				{
					return false;
				}
			}
		}

		public float GetDistanceFromCenter(Vector3 positionToMeasure)
		{
			// Only the argument's height is flattened; the center's own y still enters this
			// distance.
			positionToMeasure.y = 0;
			return Vector3.Distance(positionToMeasure, centerPosition);
		}

		public float GetSquareDistanceFromCenter(Vector3 positionToMeasure)
		{
			return (centerPosition.x - positionToMeasure.x) * (centerPosition.x - positionToMeasure.x) + (centerPosition.z - positionToMeasure.z) * (centerPosition.z - positionToMeasure.z);
		}

		public float GetSquareDistance(Vector3 position1, Vector3 position2)
		{
			return (position1.x - position2.x) * (position1.x - position2.x) + (position1.z - position2.z) * (position1.z - position2.z);
		}

		private void Awake()
		{
			// This runs in Awake so the center is cached before any Start, including this class's
			// own, uses it.
			centerPosition = centerTransform.position;
		}

		private void OnEnable()
		{
			// The first enabled instance registers; later ones log an error and stay unregistered.
			if (instance == null)
				instance = this;
			else
				Debug.LogError("Unexpected: reference to " + GetType().Name + " already exists.");
		}

		private void OnDisable()
		{
			if (instance == this)
				instance = null;
			else
				Debug.LogError("Unexpected: reference to " + GetType().Name + " is not 'this'.");
		}
	}
}
