/*
 * Drives one person, the player or an AI enemy, through a mode machine held in personMode: on foot
 * it moves by camera-relative joystick input or navmesh steering, and it can claim a car, walk to
 * its door, play a timed enter or exit animation and then drive it. Update and FixedUpdate branch
 * first on isPlayer and then on personMode, while CheckForNearestCarAndEnterit, GetInCar and
 * GetOutCar move the person between FreeWalk, WalkTowardsCar, Busy, Drive and Combat and keep
 * carStatus, carControl and personStatus.IsInCar in step. Health comes from the progression
 * manager and is shown on the HUD for the player or on a world-space bar for enemies. A health
 * near zero, or dropping below a minimum height, hands the person to personAccounts. AI enemies
 * make random 40/60 choices between finding a car and targeting the player, and in Combat they
 * follow the player and attack on a timer.
 */
namespace CarDerby2017
{
  using UnityEngine;
  using UnityEngine.UI;
  using UnityEngine.AI;
  using System.Collections;



  /// <summary>
  /// Unity adds these two components when this one is attached, so the GetComponent calls for them
  /// in Start find an instance.
  /// </summary>
  [RequireComponent(typeof(ThirdPersonCharacter))]
  [RequireComponent(typeof(NavMeshController))]
  public class PersonController : MonoBehaviour
  {
    /// <summary>
    /// Selects the player branch (HUD, camera, keyboard and joystick input) or the AI branch
    /// (world-space health bar, random decisions) in nearly every method.
    /// </summary>
    public bool isPlayer;
    /// <summary>
    /// IsInCar is set to true at the end of GetInCar and to false at the end of GetOutCar; other
    /// persons read it on this one.
    /// </summary>
    public PersonStatus personStatus;

    /// <summary>
    /// Deactivated at the end of GetInCar and reactivated at the end of GetOutCar.
    /// </summary>
    public GameObject[] ObjectsToHideInCar;

    /// <summary>
    /// Public, but Start overwrites it with the ThirdPersonCharacter found on this object.
    /// </summary>
    public ThirdPersonCharacter m_Character; // A reference to the ThirdPersonCharacter on the object
    private Transform m_Cam;                  // A reference to the main camera in the scenes transform
    private Vector3 m_CamForward;             // The current forward direction of the camera
    private Vector3 m_Move;                   // the world-relative desired move direction, calculated from the camForward and user input.
    private bool m_Jump;
    /// <summary>
    /// Used by the player branch to set damping in Update and to switch the camera between
    /// following the person and following the car.
    /// </summary>
    private CameraController cameraController;
    private NavMeshController navMeshController;
    /// <summary>
    /// Fetched with GetComponent in Start and used for AI attacks, while the public specialPH is
    /// the handler enabled and disabled around car rides.
    /// </summary>
    private SpecialPowersHandler attackHandler;


    // Attacking
    private float nextAttack;
    /// <summary>
    /// Seconds between AI attacks; with 2, an attack at fixed time 10 sets nextAttack to 12, so the
    /// next attack waits until after 12.
    /// </summary>
    public float AttackRate = 2f;

    /// <summary>
    /// Set by the player's GetOutCar to the enemy it pulled out of a car; when the player gets back
    /// in, that enemy is sent to find a car if it is alive, on foot and not the player.
    /// </summary>
    [SerializeField]
    private PersonController followingEnemy;

    public SpecialPowersHandler specialPH;
    public PowersPoseHandler powersPH;

    /// <summary>
    /// currHealth runs from 0 to maxHealth; the ratio code needs maxHealth to be nonzero.
    /// </summary>
    public float maxHealth;
    public float currHealth;
    public float doDamageFactor;
    /// <summary>
    /// Cached 1 / maxHealth, so ratios take a multiply; it is zero until SetHealth or SetMaxHealth
    /// first runs.
    /// </summary>
    private float invMaxHealth;
    /// <summary>
    /// The world-space bar shown only for AI persons, hidden while they drive and turned to face
    /// the camera in Update.
    /// </summary>
    public Canvas healthCanvas;
    public Image healthFillImage;
    public Color fullColor;
    public Color emptyColor;
    /// <summary>
    /// Inactive until Ragdoll_Spawn swaps it in for the visible mesh.
    /// </summary>
    public GameObject Ragdoll;

   
    private CameraController camController;

    /// <summary>
    /// The mode that Update and FixedUpdate switch on; Busy covers the enter and exit animations,
    /// during which neither loop drives the person.
    /// </summary>
    public PersonMode personMode;
    /// <summary>
    /// Sub-state used only while personMode is Combat: Follow chases the player, and Attack stands
    /// and fires powers.
    /// </summary>
    public Combat_Task task;

    /// <summary>
    /// Both are set when a car is claimed in CheckForNearestCarAndEnterit and are used again on
    /// exit, so they must still refer to the same car then.
    /// </summary>
    public CarController carControl;
    public CarStatus carStatus;

    
    /// <summary>
    /// Left null when there is no manager or HUD at Awake; only SetHealthOnHUD uses this cached
    /// copy, while the other methods fetch the listener from the HUD each time.
    /// </summary>
    private HUDMenuEventListner eventListenerHUD;

    /// <summary>
    /// Its renderer is switched off while in a car, and its whole GameObject is deactivated by
    /// Ragdoll_Spawn.
    /// </summary>
    public SkinnedMeshRenderer personMesh;


    void Awake()
    {
        if(ManagerOperations.instance && ManagerOperations.instance.HUD)
        {
            eventListenerHUD = ManagerOperations.instance.HUD.GetComponent<HUDMenuEventListner>();
        }
    }

    public ThirdPersonCharacter CharacterMechanics
    {
      get
      {
        return m_Character;
      }
    }

     
    /// <summary>
    /// Camera lookup, component fetches and the fall watcher run first; only then does the player's
    /// starting mode get chosen.
    /// </summary>
    private void Start()
    {
      if (Camera.main != null)
      {
        m_Cam = Camera.main.transform;
        cameraController = m_Cam.GetComponent<CameraController>();
      }
      else
      {
        Debug.LogWarning(
            "Warning: no main camera found. Third person character needs a Camera tagged \"MainCamera\", for camera-relative controls.");

      }

      // Sets the bar's starting colour before any damage can recolour it.
      InitHealthBar();

      m_Character = GetComponent<ThirdPersonCharacter>();
      navMeshController = GetComponent<NavMeshController>();
      powersPH = GetComponent<PowersPoseHandler>();
      attackHandler = GetComponent<SpecialPowersHandler>();
      // Fetched again from Camera.main, replacing the value set in the branch above.
      cameraController = Camera.main.gameObject.GetComponent<CameraController>();

      // The watcher loops for the life of this object and stops only when the object is destroyed.
      StartCoroutine("CheckIfThisPersonFalls");

      // In level 2 episode 1 the player starts on foot, with the sit button animated and the
      // on-screen controls shown; in other levels, unless spawning outside the main arena, the
      // player heads straight for the nearest free car.
      if (isPlayer && !ManagerOperations.instance.isDemoScene)
      {
        if (UserPrefs.currentLevel == 2 && UserPrefs.currentEpisode == 1)
        {
          ManagerOperations.instance.HUD.GetComponent<HUDMenuEventListner>().ToggleButtonForSit(personMode);
          ManagerOperations.instance.HUD.GetComponent<HUDMenuEventListner>().sitButton.GetComponent<Animator>().enabled = true;
          ManagerOperations.instance.CNCControls.SetActive(true);
        }
        else if (!ManagerOperations.instance.spawningOutsideMainArena)
        {

          CheckForNearestCarAndEnterit();
          ManagerOperations.instance.HUD.GetComponent<HUDMenuEventListner>().ToggleButtonForSit(personMode);
        }
      }
    }

    /// <summary>
    /// Swaps the visible character for the ragdoll object; it does not move or copy the pose.
    /// </summary>
    public void Ragdoll_Spawn()
    {
      Ragdoll.SetActive(true);
      personMesh.gameObject.SetActive(false);
    }

  //HUD events
    public void SitButtonPressed()
    {
      // FreeWalk claims a car, Drive starts the exit, and WalkTowardsCar cancels the walk and
      // releases the claimed car; Busy and Combat presses do nothing.
      switch (personMode)
      {

        case PersonMode.FreeWalk:
          CheckForNearestCarAndEnterit();
          break;

        case PersonMode.Drive:
          carControl.ResetVehicleControllerControls();
          StartCoroutine(GetOutCar());
          // Set after the exit coroutine starts, so the Drive input in FixedUpdate stops feeding
          // the car; GetOutCar sets the final mode when it finishes.
          personMode = PersonMode.Busy;
          ManagerOperations.instance.HUD.GetComponent<HUDMenuEventListner>().ToggleButtonForSit(personMode);
         
          break;

        case PersonMode.WalkTowardsCar:
          navMeshController.StopAIMovement();
          carControl.ResetVehicleControllerControls();
          carStatus.Evacuate(this);
          personMode = PersonMode.FreeWalk;
          ManagerOperations.instance.HUD.GetComponent<HUDMenuEventListner>().ToggleButtonForSit(personMode);
         
          break;
      }
    }

    /// <summary>
    /// Same cancel as the WalkTowardsCar button case, without refreshing the HUD button.
    /// </summary>
    public void StopWalkingTowardsCar()
    {
      navMeshController.StopAIMovement();
      carControl.ResetVehicleControllerControls();
      carStatus.Evacuate(this);
      personMode = PersonMode.FreeWalk;
    }
  

    private void Update()
    {
      if (isPlayer)
      {
        // While airborne, the camera damping jumps to 100 and returns to the stored original on
        // landing.
        if (m_Character.IsGrounded)
          cameraController.cameraValuesForPerson.damping = cameraController.OriginalDampingForPlayer;
        else
          cameraController.cameraValuesForPerson.damping = 100f;

      }
      else
      {

        switch (personMode)
        {
          case PersonMode.Drive:
            break;


          case PersonMode.FreeWalk:
            // Random.Range on ints excludes the maximum, so i is 0 to 9 and values 0 to 3 give a
            // 40% chance per frame to look for a car; this repeats each frame only while the mode
            // stays FreeWalk.
            int i = Random.Range(0, 10);
            if (i < 4)
            {
              CheckForNearestCarAndEnterit();
            }
            else
            {
              // Otherwise it points the navmesh target at the player.
              navMeshController.target = ManagerOperations.instance.personAccounts.player.gameObject.transform;
            }
            break;

          case PersonMode.WalkTowardsCar:
            break;

          case PersonMode.Combat:
            break;
        }
      }

      if (isPlayer == false)
        healthCanvas.transform.LookAt(Camera.main.transform);
    }

    /// <summary>
    /// SetHealth fills health to the progression value, and SetMaxHealth with the same value keeps
    /// it full and shows it; for example, an enemy value of 200 gives 200 × 200 × (1/200) = 200.
    /// </summary>
    public void InitializeHealth()
    {
      
        SetHealth();
        if (isPlayer)
          SetMaxHealth(ManagerOperations.instance.progressionManager.GetPlayerHealth());
        else
          SetMaxHealth(ManagerOperations.instance.progressionManager.GetEnemyHealth());
    }

    /// <summary>
    /// Any exception from setting the colour is swallowed, so Start keeps going.
    /// </summary>
    public void InitHealthBar()
    {
        try
        {
            healthFillImage.color = fullColor;
        }
        catch (System.Exception)
        {
        }
    }

    public void SetHealth()
    {
      if (isPlayer)
        maxHealth = ManagerOperations.instance.progressionManager.GetPlayerHealth();     
      else      
        maxHealth = ManagerOperations.instance.progressionManager.GetEnemyHealth();
      currHealth = maxHealth;
      // Keeps invMaxHealth in step with maxHealth for GetHealthRatio and SetMaxHealth.
      invMaxHealth = 1f / maxHealth;
    }

    /// <summary>
    /// Keeps the health ratio when the maximum changes, so it must come after SetHealth has set
    /// invMaxHealth; for example, 50 of 100 with a new maximum of 200 gives 50 × 200 × 0.01 = 100.
    /// </summary>
    public void SetMaxHealth(float newMaxHealth)
    {
      currHealth = currHealth * newMaxHealth * invMaxHealth;

      maxHealth = newMaxHealth;
      invMaxHealth = 1f / maxHealth;

      // AI persons reveal their world bar and the player pushes the ratio to the HUD; the AI bar's
      // fill is updated only by SetBarColorSize.
      if (!isPlayer)
        healthCanvas.enabled = true;
      else
      {
        SetHealthOnHUD();
      }
    }

    /// <summary>
    /// Clamped, so an overshooting currHealth still reports a ratio from 0 to 1.
    /// </summary>
    public float GetHealthRatio()
    {
      return Mathf.Clamp01(currHealth * invMaxHealth);
    }

    /// <summary>
    /// This function will set the current health on the hud
    /// This is only used in the case of player, to set player's health based on the currHealth
    /// </summary>
    public void SetHealthOnHUD()
    {
      eventListenerHUD.SetCurrentPlayerHealth(GetHealthRatio());
    }

    private void SetBarColorSize()
    {
      float healthRatio = GetHealthRatio();

      if (isPlayer)
      {
        SetHealthOnHUD();
      }
      else
      {
        if (healthFillImage)
        {
          healthFillImage.fillAmount = healthRatio;
          // A linear blend between the two colours; a ratio of 0.25 gives 0.25 × full + 0.75 ×
          // empty.
          healthFillImage.color = healthRatio * fullColor + (1 - healthRatio) * emptyColor;
        }
      }
    }

    /// <summary>
    /// Plays the hit pose, subtracts the damage, floors health at 0 and refreshes the bar or HUD;
    /// anything at or below 0.1 counts as death.
    /// </summary>
    public void TakeDamage(float damage , bool IsProjectileDamage = false)
    {
      powersPH.Toggle_IsHit();
      DebugNew.Log("Before Take Damage Called");
      if (isPlayer)
        ManagerOperations.instance.playerTookDamage = true;
      DebugNew.Log("Take Damage Called");
      currHealth -= damage;
      currHealth = Mathf.Max(currHealth, 0);
      SetBarColorSize();

      // A remainder such as 0.05 is treated as dead, is zeroed, and is reported to personAccounts.
      if (currHealth <= 0.1f)
      {
        currHealth = 0;
        ManagerOperations.instance.personAccounts.DeclareDead(this);
      }
    }

    /// <summary>
    /// Only an AI person that is driving reacts; when the reported health falls below the threshold
    /// and a free car exists nearby, it stops its car and gets out.
    /// </summary>
    public void OnDamageReceived(float newHealth,float threshold)
    {
      if (!isPlayer && personMode == PersonMode.Drive)
      {
        if (newHealth < threshold)
        {
          // The free car is only checked for existence here, not claimed.
          var myCar = ManagerOperations.instance.RequestCarAccountsForClosestFreeCar(transform.position);
          if (myCar != null)
          {
            DebugNew.Log("Lets Change");

            carControl.StopAIMovement();
            carControl.ResetVehicleControllerControls();
            StartCoroutine(GetOutCar());
            // With the player on foot, the mode becomes Combat; with the player in a car, the same
            // 40/60 roll picks Busy or Combat. GetOutCar overwrites the mode when it ends, so this
            // value holds only during the exit animation.
            if(ManagerOperations.instance.personAccounts.player.personStatus.IsInCar == false)
            {
              DebugNew.LogError("Player is outside the car");
              personMode = PersonMode.Combat;
              DebugNew.Log(personMode);
            }
            else
            {
              int i = Random.Range(0, 10);
              if (i < 4)
              {
                DebugNew.LogError("Busy: " + this.gameObject.name);
                personMode = PersonMode.Busy;
                DebugNew.Log(personMode);
              }
              else
              {
                DebugNew.LogError("Combat: " + this.gameObject.name);
                personMode = PersonMode.Combat;
                DebugNew.Log(personMode);
              }
            }
          }
        }
      }
    }

    private void DeclareDead()
    {

    }

    /// <summary>
    /// The player takes the closest free car and silently stays on foot if there is none; an AI
    /// person takes the car with the most health and is declared dead if there is none. Both either
    /// get in at once or walk to the door.
    /// </summary>
    public void CheckForNearestCarAndEnterit()
    {

      if (isPlayer)
      {
        carStatus = ManagerOperations.instance.RequestCarAccountsForClosestFreeCar(transform.position);
        if (carStatus == null)
          return;

        carStatus.Occupy(this);
        carControl = carStatus.carController;
       
        // Closer than 1 unit to the door point skips walking; the arrival check in FixedUpdate
        // later uses a squared distance below 2, which is about 1.41 units.
        if (Vector3.Distance(transform.position, carControl.beforeDoorOpeningPos.position) < 1f)
        {
          navMeshController.StopAIMovement();
          carControl.deactiveStaticCarMesh();
          StartCoroutine(GetInCar());
          personMode = PersonMode.Busy;
        }
        else
        {
          // The navmesh controller gets the door point together with the car's front-left and
          // back-left corner transforms.
          navMeshController.AssignTarget(carControl.beforeDoorOpeningPos, carControl.frontLeftCorner, carControl.backLeftCorner);
          carControl.deactiveStaticCarMesh();
          personMode = PersonMode.WalkTowardsCar;
          Debug.Log(gameObject.name + " is busy");
        }
        ManagerOperations.instance.HUD.GetComponent<HUDMenuEventListner>().ToggleButtonForSit(personMode);

        // The claimed car's health is reset to the player car value each time a car is claimed.
        carControl.GetComponent<CarHealth>().SetMaxHealth(ManagerOperations.instance.progressionManager.GetPlayerCarHealth());
      }
      else
      {
        carStatus = ManagerOperations.instance.RequestCarAccountsForCarWithMaxHealth(transform.position);
        if (carStatus == null)
        {
          // An AI person with no car available is removed through personAccounts.
          ManagerOperations.instance.personAccounts.DeclareDead(this);
          return;

        }

        carStatus.Occupy(this);
        carControl = carStatus.carController;

        carControl.deactiveStaticCarMesh();
        if (Vector3.Distance(transform.position, carControl.beforeDoorOpeningPos.position) < 1f)
        {
          navMeshController.StopAIMovement();
          StartCoroutine(GetInCar());
          personMode = PersonMode.Busy;
        }
        else
        {
          navMeshController.AssignTarget(carControl.beforeDoorOpeningPos, carControl.frontLeftCorner, carControl.backLeftCorner);
          personMode = PersonMode.WalkTowardsCar;
        }

        carControl.GetComponent<CarHealth>().SetMaxHealth(ManagerOperations.instance.progressionManager.GetEnemyCarHealth());
      }
      // Reached on every path that claims a car, so the enemy car AI is refreshed after each
      // occupation.
      ManagerOperations.instance.UpdateEnemyCarsAI();
    }

    /// <summary>
    /// Sits the person in the driver's seat: a 0.4 s wait, about 0.5 s from the outside door point
    /// to the open-door point, about 0.33 s into the seat, and a 0.4 s wait after the door closes,
    /// before switching to Drive.
    /// </summary>
    private IEnumerator GetInCar()
    {
      // Physics is switched off before parenting, so the rigidbody cannot fight the car-relative
      // movement below.
      DisableColliderAndGravity();
      if (isPlayer)
      {
        cameraController.ChangeCameraType(CameraType.FollowCar, carControl.transform);
        ManagerOperations.instance.SwitchInputMethod(true);
      }
      else
      {
        healthCanvas.enabled = false;
      }

      //If following enemy is not null
      if (followingEnemy && followingEnemy.personStatus.IsAlive() & !followingEnemy.personStatus.IsInCar & !followingEnemy.personStatus.isPlayer)
      {
        // The enemy that the player pulled out is sent back toward a car once the player gets in.
        followingEnemy.CheckForNearestCarAndEnterit();
      }      
      GetComponent<Animator>().SetBool("InCar", true);
      carControl.OpenDoor();
      // From here on the positions are car-local, so the animation follows a car that moves during
      // the sequence.
      transform.SetParent(carControl.transform);
      transform.localPosition = carControl.beforeDoorOpeningPos.localPosition;
      Vector3 currentPos = transform.localPosition;
      Quaternion currentRot = transform.localRotation;

      Vector3 nextPos = carControl.afterDoorOpeningPos.localPosition;
      Quaternion nextRot = carControl.afterDoorOpeningPos.localRotation;

      yield return new WaitForSeconds(0.4f);

      float t = 0;

      // t grows by twice the frame time, so this takes about 0.5 s; Lerp clamps t, so a last step
      // past 1 still lands exactly on the target.
      while (t < 1)
      {
        t += Time.deltaTime * 2;
        transform.localPosition = Vector3.Lerp(currentPos,nextPos, t);
        transform.localRotation = Quaternion.Lerp(currentRot, nextRot, t);
        yield return null;
      }
      currentPos = carControl.afterDoorOpeningPos.localPosition;
      currentRot = carControl.afterDoorOpeningPos.localRotation;

      nextPos = carControl.driversPos.localPosition;
      nextRot = carControl.driversPos.localRotation;
      t = 0;
      while (t < 1)
      {
        // Three times the frame time, so the slide into the seat takes about 0.33 s.
        t += Time.deltaTime * 3;
        transform.localPosition = Vector3.Lerp(currentPos, nextPos, t);
        transform.localRotation = Quaternion.Lerp(currentRot, nextRot, t);
        yield return null;
      }
      carControl.CloseDoor();

      yield return new WaitForSeconds(0.4f);
      // Drive is set only after the door closes, so input is not fed to the car during the
      // animation.
      personMode = PersonMode.Drive;
      
      if (isPlayer)
      {
        ManagerOperations.instance.HUD.GetComponent<HUDMenuEventListner>().ToggleButtonForSit(personMode);
      }
      else
      {
        carControl.StartAIMovement();
      }

      personMesh.enabled = false;
      GetComponent<Animator>().enabled = false;
      specialPH.enabled = false;
      powersPH.enabled = false;
      personStatus.IsInCar = true;

      foreach(GameObject current in ObjectsToHideInCar)
      {
        current.SetActive(false);
      }
      if(carControl && isPlayer)
      {
        // The player's car gets double mass and top speed; GetOutCar puts back OriginalMass and
        // OriginalMaxSpeed, so those must hold the values from before this change.
        carControl.objectRigidbody.mass *= 2;
        carControl.VC.carSetting.LimitForwardSpeed *= 2;
      }
    }

    /// <summary>
    /// Reverses GetInCar: the mesh and powers come back at once, two slides of about 0.5 s each
    /// take the person from the seat to the outside door point, and then the person is unparented,
    /// set upright and given physics again.
    /// </summary>
    private IEnumerator GetOutCar(bool isTargetExit = false)
    {

      DebugNew.Log(this.gameObject + " Is coming Out of Car");

      specialPH.enabled = true;
      powersPH.enabled = true;
      personMesh.enabled = true;
      GetComponent<Animator>().enabled = true;
      GetComponent<Animator>().SetBool("InCar", false);
      // Starts from the seat's local pose rather than the current transform, so the person begins
      // exactly at driversPos.
      carControl.OpenDoor();

      Vector3 currentPos = carControl.driversPos.localPosition;
      Quaternion currentRot = carControl.driversPos.localRotation;

      Vector3 nextPos = carControl.afterDoorOpeningPos.localPosition;
      Quaternion nextRot = carControl.afterDoorOpeningPos.localRotation;
      carControl.activateStaticCarMesh();

      float t = 0;
      while (t < 1)
      {
        t += Time.deltaTime * 2;
        transform.localPosition = Vector3.Lerp(currentPos, nextPos, t);
        transform.localRotation = Quaternion.Lerp(currentRot, nextRot, t);
        yield return null;
      }

      currentPos = carControl.afterDoorOpeningPos.localPosition;
      currentRot = carControl.afterDoorOpeningPos.localRotation;

      nextPos = carControl.beforeDoorOpeningPos.localPosition;
      nextRot = carControl.beforeDoorOpeningPos.localRotation;

      t = 0;
      while (t < 1)
      {
        t += Time.deltaTime * 2;
        transform.localPosition = Vector3.Lerp(currentPos, nextPos, t);
        transform.localRotation = Quaternion.Lerp(currentRot, nextRot, t);
        yield return null;
      }

      yield return null;
      carControl.CloseDoor();

      // Unparenting keeps the world pose; pitch and roll are then zeroed so the character stands
      // upright.
      transform.SetParent(null);

      Vector3 tempEulerAngles = transform.eulerAngles;
      tempEulerAngles.x = 0;
      tempEulerAngles.z = 0;
      transform.eulerAngles = tempEulerAngles;
      EnableColliderAndGravity();

      // An exit requested as a target always leads to Combat; otherwise values 0 to 3 give
      // FreeWalk and 4 to 9 give Combat. The player's mode is overwritten below.
      int roll = Random.Range(0, 10);
      if (isTargetExit)
      {
        personMode = PersonMode.Combat;
      }
      else
      {
        if (roll < 4)
          personMode = PersonMode.FreeWalk;
        else
          personMode = PersonMode.Combat;
      }

      // Releases the car only after the person is fully out.
      carStatus.Evacuate(this);

      if (isPlayer)
      {

        // Puts back the values that GetInCar doubled.
        if (carControl)
        {
          carControl.objectRigidbody.mass = carControl.OriginalMass;
          carControl.VC.carSetting.LimitForwardSpeed = carControl.OriginalMaxSpeed;
        }
        personMode = PersonMode.FreeWalk;

        cameraController.cameraType = CameraType.FollowPerson;
        cameraController.targetToFollow = transform;
        cameraController.ChangeCameraType(CameraType.FollowPerson, transform);
        ManagerOperations.instance.SwitchInputMethod(false);
        ManagerOperations.instance.HUD.GetComponent<HUDMenuEventListner>().ToggleButtonForSit(personMode);


        // If any living non-player enemy is already on foot, nothing more happens; otherwise the
        // first living enemy found in a car is pulled out as the player's opponent.
        bool alredyOutFriend = false;

        foreach (var item in ManagerOperations.instance.personAccounts.enemies)
        {
          if (item != null && item.IsAlive() & !item.IsInCar & !item.isPlayer)
          {
            alredyOutFriend = true;
            DebugNew.Log(item.personController.gameObject + " is already OutSide");
          }
        }

        if (!alredyOutFriend)
        {
          foreach (var item in ManagerOperations.instance.personAccounts.enemies)
          {
            if (item != null && item.IsAlive() & item.IsInCar & !item.isPlayer)
            {
              followingEnemy = item.personController;
              item.personController.carControl.StopAIMovement();
              item.personController.carControl.ResetVehicleControllerControls();
              // The enemy's exit coroutine is started on this component, so it runs on the
              // player's object rather than on the enemy's.
              StartCoroutine(item.personController.GetOutCar(true));
              DebugNew.Log(item.personController.gameObject + isPlayer.ToString() + "is coming Out for player");
              break;
            }
          }
        }
      }
      else
      {
        // AI persons show their world bar again once they are out.
        healthCanvas.enabled = true;
      }
      // Cleared last, so the person still counts as in a car during the whole exit animation.
      personStatus.IsInCar = false;
   
      DebugNew.Log(this.gameObject + " Is Out of Car");
      foreach (GameObject current in ObjectsToHideInCar)
      {
        current.SetActive(true);
      }
    }

   

    /// <summary>
    /// The player branch reads input per mode; the AI branch handles arrival at the car and the
    /// Follow and Attack combat steps.
    /// </summary>
    private void FixedUpdate()
    {

      if (isPlayer)
      {
        switch (personMode)
        {
           case PersonMode.WalkTowardsCar:
            
            // A squared distance below 2 means within about 1.41 units of the door point, which
            // starts the entry and marks the person Busy.
            if(Vector3.SqrMagnitude(transform.position - carControl.beforeDoorOpeningPos.position) < 2)
             {
              navMeshController.StopAIMovement();
              StartCoroutine(GetInCar());
              personMode = PersonMode.Busy;
              ManagerOperations.instance.HUD.GetComponent<HUDMenuEventListner>().ToggleButtonForSit(personMode);
           }

          break;

          case PersonMode.Drive:
            // W or the HUD accelerate button gives 1, and S or the HUD brake button gives -1;
            // accelerate wins when both are held.
            float keyHorizontalForce = 0f;
            float keyVerticalForce = 0f;
            // read inputs
            // Keyboard
            if (Input.GetKey(KeyCode.W) || HUDMenuEventListner.isAccel)
            {
              keyVerticalForce = 1f;
            }
            else if (Input.GetKey(KeyCode.S) || HUDMenuEventListner.isBrakePressed)
            {
              keyVerticalForce = -1f;
            }
            else
            {
              keyVerticalForce = 0f;
            }

            // Mode 2 steers digitally with D/A or the HUD buttons, giving -1, 0 or 1; any other
            // mode passes the HUD steer value through as is.
            if(UserPrefs.accelerometerFactor == 2)
            {
              if (Input.GetKey(KeyCode.D) || HUDMenuEventListner.isRight)
              {
                keyHorizontalForce = 1f;
              }
              else if (Input.GetKey(KeyCode.A) || HUDMenuEventListner.isLeft)
              {
                keyHorizontalForce = -1f;
              }
              else
              {
                keyHorizontalForce = 0f;
              }
            }
            else
            {
              keyHorizontalForce = HUDMenuEventListner.steerPressedTime;
            }


            // The last two controls are always passed as 0.
            carControl.SetVehicleControllerControls(keyHorizontalForce, keyVerticalForce, 0, 0);

            break;

          case PersonMode.FreeWalk:

          float horizontal = 0;
            float vertical = 0;
            if (HUDMenuEventListner.isAccel)
            {
              vertical = 1;
            }
            else if (HUDMenuEventListner.isBrakePressed)
            {
              vertical = -1;
            }
            else
            {
              vertical = 0;
            }

            if (HUDMenuEventListner.isRight)
            {
              horizontal = 1;
            }
            else if (HUDMenuEventListner.isLeft)
            {
              horizontal = -1;
            }
            else
            {
              horizontal = 0;
            }
            // Movement uses these CnInputManager joystick axes.
            horizontal = CnInputManager.GetAxis("Horizontal");
            vertical = CnInputManager.GetAxis("Vertical");
            bool crouch = Input.GetKey(KeyCode.C);

            // calculate move direction
            if (m_Cam != null)
            {
              // calculate camera relative direction to move:
              m_CamForward = Vector3.Scale(m_Cam.forward, new Vector3(1, 0, 1)).normalized;
              m_Move = vertical * m_CamForward + horizontal * m_Cam.right;
            }
            else
            {
              // we use world-relative directions in the case of no main camera
              m_Move = vertical * Vector3.forward + horizontal * Vector3.right;
            }

            // pass all parameters to the character control script
            m_Character.Move(m_Move, crouch, m_Jump);
            // Cleared after every step, so a jump request applies once.
            m_Jump = false;

            break;
        }
      }
      else
      {

        switch (personMode)
        {
          // The AI uses the same door radius as the player; once carControl no longer exists, the
          // claim is released and the person goes back to FreeWalk.
          case PersonMode.WalkTowardsCar:
            if(carControl)              
            {
              if (Vector3.SqrMagnitude(transform.position - carControl.beforeDoorOpeningPos.position) < 2)
              {
                navMeshController.StopAIMovement();
                StartCoroutine(GetInCar());
                personMode = PersonMode.Busy;
              }
            }
           else
            {
              navMeshController.StopAIMovement();
            carStatus.Evacuate(this);
            personMode = PersonMode.FreeWalk;
           }

            break;

          case PersonMode.Drive:
            break;

          case PersonMode.FreeWalk:
            break;


          case PersonMode.Combat:
            // Follow and Attack switch at different distances, 6 and 12 units, so a player
            // standing near one limit does not make the task flip every step.
            PersonController player = ManagerOperations.instance.personAccounts.player;

            switch (task)
            {

              case Combat_Task.Follow:

                if (ManagerOperations.instance.personAccounts.player)
                {
                  FollowPlayer(ManagerOperations.instance.personAccounts.player.transform);
                  // Within 6 units the agent is switched off so it no longer moves the person, and
                  // attacking begins.
                  if (Vector3.Distance(transform.position, player.transform.position) < 6)
                  {
                    navMeshController.agent.enabled = false;
                    task = Combat_Task.Attack;
                  }
                }
                break;

              case Combat_Task.Attack:
                if (player)
                {
                  // Beyond 12 units the person goes back to chasing with the agent re-enabled; the
                  // attack timer below is still checked on this step.
                  if (Vector3.Distance(transform.position, player.transform.position) > 12)
                  {
                    task = Combat_Task.Follow;
                    navMeshController.agent.enabled = true;
                  }

                  if (Time.fixedTime > nextAttack)
                  {
                    nextAttack = Time.fixedTime + AttackRate;

                    Debug.Log("Attack BC");

                    // Faces the player, then values 0 to 3 fire the super ground attack and 4 to 9
                    // the nail attack.
                    int j = UnityEngine.Random.Range(0, 10);
                    transform.rotation = Quaternion.LookRotation(player.transform.position - transform.position);

                    if (j < 4)
                    {
                      attackHandler.InitSuperGroundAttack();
                    }
                    else
                    {
                      attackHandler.InitNailAttack();
                    }
                  }
                }
                break;

            }
            break;

        }
      }
    }


    /// <summary>
    /// Runs every FixedUpdate while following and resets the destination to the player's current
    /// position each time.
    /// </summary>
    private void FollowPlayer(Transform Player)
    {

      
      NavMeshAgent agent = navMeshController.agent;
      agent.enabled = true;
      agent.SetDestination(Player.transform.position);
      agent.isStopped = false;

      Debug.DrawRay(transform.position  + new Vector3(0, 1, 0), agent.destination - transform.position, Color.green);

      transform.rotation = Quaternion.LookRotation(agent.destination - transform.position);
      // Switches the NavMeshController component off while the agent is driven directly from here.
      navMeshController.enabled = false;

      DebugNew.Log("Destination is: " + agent.destination);
       
    }

    /// <summary>
    /// Kinematic with no gravity and no collider, so the person rides the car transform without
    /// physics.
    /// </summary>
    private void DisableColliderAndGravity()
    {
      GetComponent<CapsuleCollider>().enabled = false;
      GetComponent<Rigidbody>().useGravity = false;
      GetComponent<Rigidbody>().isKinematic = true;
    }

    /// <summary>
    /// Restores the person's own physics after leaving the car.
    /// </summary>
    private void EnableColliderAndGravity()
    {
      GetComponent<CapsuleCollider>().enabled = true;
      GetComponent<Rigidbody>().useGravity = true;
      GetComponent<Rigidbody>().isKinematic = false;
    }

    IEnumerator CheckIfThisPersonFalls()
    {
      // The effective limit is this value minus 25, so a minHeight of 0 gives a cutoff at -30.
      float minHeight = CommonMethods.instance.minHeight - 5;
      while(true)
      {
        yield return new WaitForSeconds(0.5f);
        // Checked every 0.5 s; a set playerInTrigger kills or respawns the player whatever its
        // height, so it must be cleared first to fire only once.
        if(transform.position.y < minHeight - 25 || (isPlayer && ManagerOperations.instance.playerInTrigger))
        {
          
            ManagerOperations.instance.playerInTrigger = false;
            // Early levels, below 6 with an episode below 2, play the death camera, respawn the
            // person and destroy this object, which also ends this loop; later levels declare the
            // person dead.
            if (((UserPrefs.currentLevel < 6) && (UserPrefs.currentEpisode < 2)))
            {
                ManagerOperations.instance.InstantiateDieCamera();
                ManagerOperations.instance.personAccounts.RespawnPerson(this);
                Destroy(this.gameObject);
            }
            else
            {
                ManagerOperations.instance.personAccounts.DeclareDead(this);
            }

        }
      }

    }
    
  }
}
