/*
 * Drives the camera in LateUpdate according to cameraType. FollowCar and FollowPerson chase
 * targetToFollow from behind, each with its own CameraValues. GivingRoundView orbits
 * centerPositionForRoundView, and Idle leaves the transform alone. The mode and target are shared
 * state, changed from outside through ChangeCameraType and inside by the demo coroutine and the
 * round-view setups. Start points the third-person camera at the player; in a demo scene it also
 * starts a wide orbit over the arena. After that, every five seconds the view switches at random
 * between orbiting and following a non-player car. Both the follow and orbit paths smooth movement
 * with a Lerp scaled by damping and deltaTime, then aim with LookAt.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


namespace CarDerby2017
{
    public class CameraController : MonoBehaviour
    {
        /// <summary>
        /// Prefab instantiated twice per firework burst by StartFireworkSpells; each copy is
        /// destroyed five seconds later.
        /// </summary>
        public GameObject spellFantasyPrefab;

        /// <summary>
        /// Selects the LateUpdate branch; it starts as FollowPerson, so the camera chases the
        /// person until something changes it.
        /// </summary>
        public CameraType cameraType = CameraType.FollowPerson;
        public Transform targetToFollow;
        /// <summary>
        /// Read every follow frame for its velocity, so it must belong to targetToFollow;
        /// ChangeCameraType and the demo loop always set the two together.
        /// </summary>
        public Rigidbody targetRigidBody;
        /// <summary>
        /// A fixed world point copied once when set, so the orbit does not move along with a target
        /// that drives away.
        /// </summary>
        public Vector3 centerPositionForRoundView;
        public CameraValues cameraValuesForCar;
        public CameraValues cameraValuesForPerson;
        public CameraValues cameraValuesForRoundView;
        public CameraValues cameraValuesFromPersonToCar;
        /// <summary>
        /// The inspector default is overwritten in Start with cameraValuesForPerson.damping, so at
        /// runtime it holds the person damping from the scene.
        /// </summary>
        public float OriginalDampingForPlayer = 32;

        public vThirdPersonCamera PlayerCamera;

        /// <summary>
        /// Last aim point; CameraStart seeds it with the manager's position, and each follow or
        /// orbit frame overwrites it.
        /// </summary>
        Vector3 currentLookAtPos;


        void Start()
        {
            PlayerCamera = GetComponent<vThirdPersonCamera>();
            // ManagerOperations.instance or its person accounts may not be ready. Any exception
            // falls back to searching the scene for PersonAccounts, but only when the
            // vThirdPersonCamera component exists.
            try
            {
                PlayerCamera.target = ManagerOperations.instance.personAccounts.player.transform;

            }
            catch (System.Exception)
            {
                if (PlayerCamera)
                {
                    PlayerCamera.target = FindObjectOfType<PersonAccounts>().player.transform;

                }
            }
            OriginalDampingForPlayer = cameraValuesForPerson.damping;

            // Demo only. The coroutine waits five seconds before its first switch, so
            // StartFieldView's wide orbit is what shows first.
            if (ManagerOperations.instance && ManagerOperations.instance.isDemoScene)
            {
                StartCoroutine(DemoModeRandomCamera());
                StartFieldView();
            }
        }

        /// <summary>
        /// Needs ManagerOperations.instance, and car slot 1 on even levels. Example: level 4 gives
        /// 4 % 2 == 0, so fireworks burst beside that car; level 3 skips them.
        /// </summary>
        public void CameraStart()
        {
            if (UserPrefs.currentLevel % 2 == 0)
            {
                StartFireworkSpells();
            }

            currentLookAtPos = ManagerOperations.instance.gameObject.transform.position;
        }


        /// <summary>
        /// Sets Idle so LateUpdate stops moving the camera, then places it 30 units behind and 5
        /// above spawn slot 1. After one second it slides over about one second to the same offset
        /// at spawn slot 0. On the last frame t passes 1, which Vector3.Lerp clamps, and cameraType
        /// stays Idle afterwards.
        /// </summary>
        IEnumerator FromSecondCarToFirstCar()
        {

            //initial position
            cameraType = CameraType.Idle;
            Transform tempTransform = ManagerOperations.instance.carAccounts.carSpawningTransforms[1];
            transform.position = tempTransform.position - 30 * tempTransform.forward + 5 * tempTransform.up;
            transform.rotation = tempTransform.rotation;

            //initial settings and aim setting
            Vector3 startPos = transform.position;
            Vector3 startRot = transform.eulerAngles;

            tempTransform = ManagerOperations.instance.carAccounts.carSpawningTransforms[0];
            Vector3 endPos = tempTransform.position - 30 * tempTransform.forward + 5 * tempTransform.up;
            Vector3 targetRotation = tempTransform.eulerAngles;

            //start
            yield return new WaitForSeconds(1);
            float t = 0.0f;
            while (t < 1.0f)
            {
                t += Time.deltaTime;
                transform.position = Vector3.Lerp(startPos, endPos, t);
                transform.eulerAngles = Vector3.Lerp(startRot, targetRotation, t);
                yield return null;
            }
        }


        IEnumerator DemoModeRandomCamera()
        {
            yield return new WaitForSeconds(5);
            // This sets the follow target to car 1, and the next line overrides the mode at once.
            // The first view is therefore the orbit, but targetToFollow and targetRigidBody are
            // already valid.
            ChangeCameraType(CameraType.FollowCar, ManagerOperations.instance.carAccounts.cars[1].carController.transform);
            cameraType = CameraType.GivingRoundView;

            while (true)
            {
                // Each five-second turn is a coin flip. The orbit keeps the center set by
                // StartFieldView, since nothing in this loop resets it.
                if (CommonMethods.RandomBool(0.5f))
                {
                    cameraType = CameraType.GivingRoundView;
                }
                else
                {
                    // The random index starts at 1, so car 0 (the player's spawn slot outside the
                    // demo) is never picked. targetRigidBody follows the picked car.
                    targetToFollow = ManagerOperations.instance.carAccounts.cars[Random.Range(1, ManagerOperations.instance.carAccounts.cars.Length)].carController.transform;
                    targetRigidBody = targetToFollow.GetComponent<Rigidbody>();
                    cameraType = CameraType.FollowCar;
                }
                yield return new WaitForSeconds(5);
            }
        }


        /// <summary>
        /// Wide arena orbit: 110 units out and 20 up around the manager's position, aiming 5 above
        /// it. An Idle camera keeps its mode but still gets these values for later.
        /// </summary>
        void StartFieldView()
        {

            centerPositionForRoundView = ManagerOperations.instance.transform.position;
            cameraValuesForRoundView.camDistanceFromTarget = 110;
            cameraValuesForRoundView.camHeightAboveTarget = 20;
            cameraValuesForRoundView.lookAtPointHeightAboveTarget = 5;
            if (cameraType != CameraType.Idle)
            {
                cameraType = CameraType.GivingRoundView;
            }
        }


        /// <summary>
        /// Places two bursts 3 units ahead of car slot 1 and 2 units to its right and left,
        /// measured along that car's own axes.
        /// </summary>
        void StartFireworkSpells()
        {
            Transform carTransform = ManagerOperations.instance.carAccounts.cars[1].carController.transform;
            GameObject rightSpell = Instantiate(spellFantasyPrefab);
            GameObject leftSpell = Instantiate(spellFantasyPrefab);
            rightSpell.transform.position = carTransform.position + carTransform.forward * 3 + carTransform.right * 2;
            leftSpell.transform.position = carTransform.position + carTransform.forward * 3 - carTransform.right * 2;
            CommonMethods.instance.DestroyGameObjecUsingCoroutine(rightSpell, 5);
            CommonMethods.instance.DestroyGameObjecUsingCoroutine(leftSpell, 5);
        }


        /// <summary>
        /// Close orbit around car slot 1, with fireworks: 8 units out and 3 up, aiming 1 above the
        /// car's position at the time of the call.
        /// </summary>
        void StartCarView()
        {

            StartFireworkSpells();

            Transform carTransform = ManagerOperations.instance.carAccounts.cars[1].carController.transform;

            centerPositionForRoundView = carTransform.position;
            cameraValuesForRoundView.camDistanceFromTarget = 8;
            cameraValuesForRoundView.camHeightAboveTarget = 3;
            cameraValuesForRoundView.lookAtPointHeightAboveTarget = 1;
            if (cameraType != CameraType.Idle)
            {
                cameraType = CameraType.GivingRoundView;

            }
        }

        /// <summary>
        /// targetTransform must not be null, because its Rigidbody is fetched at once. For
        /// GivingRoundView the orbit center is a snapshot of the target's current position.
        /// </summary>
        public void ChangeCameraType(CameraType newCameraType, Transform targetTransform)
        {
            cameraType = newCameraType;
            targetToFollow = targetTransform;
            targetRigidBody = targetToFollow.GetComponent<Rigidbody>();
            if (newCameraType == CameraType.GivingRoundView)
            {
                centerPositionForRoundView = targetTransform.position;
            }
        }


        /// <summary>
        /// Runs after every Update, so the camera reads car and person positions that have already
        /// moved this frame. Idle and any other value leave the transform untouched here.
        /// </summary>
        void LateUpdate()
        {
            switch (cameraType)
            {
                case CameraType.FollowCar:
                    UpdateCamera(cameraValuesForCar);
                    break;
                case CameraType.FollowPerson:
                    UpdateCamera(cameraValuesForPerson);
                    break;
                case CameraType.GivingRoundView:
                    RotateCamera(cameraValuesForRoundView);
                    break;
                case CameraType.Idle:
                default:
                    break;
            }
        }


        /// <summary>
        /// Places the camera along the target's heading flattened onto the ground, so the target's
        /// pitch and roll do not tilt the offset. Example: distance 6 and height 2 give a point 6
        /// units behind and 2 above the target, before the speed terms are added.
        /// </summary>
        void UpdateCamera(CameraValues cameraValues)
        {
            if (targetToFollow == null)
                return;

            // Calculate position based on the new currentRotation
            Vector3 targetDir = targetToFollow.forward;
            targetDir.y = 0;

            targetDir.Normalize();
            targetDir *= cameraValues.camDistanceFromTarget;
            targetDir.y = -cameraValues.camHeightAboveTarget; //add height

            // Negating turns the ahead-and-below vector into behind-and-above.
            targetDir = -targetDir;


            // Only backward speed counts, since the dot with -forward is positive while reversing.
            // Example: reversing at 15 gives max(0, 15 - 5) * 0.2 = 2. The camera then rises 2,
            // moves 6 farther back, and the aim point drops 2. Driving forward gives 0 and no
            // change.
            float speed = Vector3.Dot(targetRigidBody.velocity, -targetToFollow.forward);
            speed = Mathf.Max(0, speed - 5);
            speed = 0.2f * speed;

            targetDir.y += speed;
            targetDir += -targetToFollow.forward * speed * 3;

            Vector3 pos = targetToFollow.position + targetDir;	// Convert cameraDir to relative to targetTransform

            //set values
            transform.position = Vector3.Lerp(transform.position, pos, Time.deltaTime * cameraValues.damping);
            currentLookAtPos = targetToFollow.position + new Vector3(0, cameraValues.lookAtPointHeightAboveTarget - speed, 0);
            transform.LookAt(currentLookAtPos);
        }

        /// <summary>
        /// The goal sits on a circle around the center, 10 degrees past the camera's current
        /// bearing. Chasing it with the Lerp therefore keeps the camera circling without ever
        /// arriving.
        /// </summary>
        void RotateCamera(CameraValues cameraValues)
        {
            Vector3 pos = centerPositionForRoundView + NextLocation(true, cameraValuesForRoundView) + new Vector3(0, cameraValues.camHeightAboveTarget, 0);

            //set values
            transform.position = Vector3.Lerp(transform.position, pos, Time.deltaTime * cameraValues.damping);
            currentLookAtPos = centerPositionForRoundView + new Vector3(0, cameraValues.lookAtPointHeightAboveTarget, 0);
            transform.LookAt(currentLookAtPos);
        }

        /// <summary>
        /// Returns an offset in the XZ plane only; the caller adds the height. Example: a camera
        /// due +Z of the center has bearing 90, clockwise makes it 80, and radius 110 yields about
        /// (19.1, 0, 108.3).
        /// </summary>
        Vector3 NextLocation(bool isClockwise, CameraValues cameraValues)
        {
            float angle = AngleFromCenter(centerPositionForRoundView);
            Vector3 next;

            if (isClockwise)
            {
                angle = angle - 10;
                angle = DegreeToRadian(angle);
                next = cameraValues.camDistanceFromTarget * new Vector3(Mathf.Cos(angle), 0, Mathf.Sin(angle));
            }

            else
            {
                angle = angle + 10;
                angle = DegreeToRadian(angle);
                next = cameraValues.camDistanceFromTarget * new Vector3(Mathf.Cos(angle), 0, Mathf.Sin(angle));
            }

            return next;
        }
        float DegreeToRadian(float degreeAngle)
        {
            return degreeAngle * Mathf.PI / 180.0f;
        }
        /// <summary>
        /// Bearing of the camera around centerPos in the XZ plane, 0 to 360 degrees from +X.
        /// Vector2.Angle is unsigned, 0 to 180, so points with negative z map to 360 minus it; an
        /// unsigned 90 with z &lt; 0 becomes 270.
        /// </summary>
        float AngleFromCenter(Vector3 centerPos)
        {
            Vector3 perPos = transform.position - centerPos;
            float angle = Vector2.Angle(new Vector2(1, 0), new Vector2(perPos.x, perPos.z));
            if (perPos.z < 0)
            {
                return 360 - angle;
            }
            return angle;
        }
    }



    /// <summary>
    /// Tuning for one camera mode, serializable so each field on the controller can be edited in
    /// the inspector.
    /// </summary>
    [System.Serializable]
    public class CameraValues
    {
        public float camDistanceFromTarget;
        public float camHeightAboveTarget;
        public float lookAtPointHeightAboveTarget;
        /// <summary>
        /// Multiplied by deltaTime to form the per-frame Lerp factor, so higher values follow more
        /// tightly.
        /// </summary>
        [Range(0, 100)]
        public float damping;
    }
}
