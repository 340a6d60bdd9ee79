/*
 * Runs a hero's special powers: claw and nail projectile attacks, a super-jump ground slam, a
 * flash sprint, a panther summon and an eye laser. Awake and Start cache sibling components and
 * point all three energy meters at the one HUD energy bar. Update turns the NailAttack and
 * SuperJump buttons into attacks, but only for the player. Area damage goes through
 * ApplyForceOnAllObjectsUnderRadius, which hits every car or character found within AttackRadius.
 * EnemiesinRadius is kept up by AddToEnemies, RemoveEnemy and ReprocessEnemyList, which use the
 * empty object G as a placeholder slot; GetRandomEnemy also returns G when the list is empty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CarDerby2017;

public class SpecialPowersHandler : MonoBehaviour
{
    [Header("Super Powers")]
    public GameObject SuperJumpEffect;
    public GameObject LandJumpEffect;
    public GameObject Panther;

    [Header("Position Checks")]
    public GameObject LeftSideRaycaster;
    public GameObject RightSideRaycaster;
    public float SprintingSpeed = 3.0f;
    public float RaycastLength;
    public LayerMask InterruptionLayers;
    public LayerMask TargetLayers;

    [Header("Effects For Visualization")]
    public GameObject GroundBreakerInitiateEffect;
    public GameObject PuffExplosion;
    public GameObject LaserPostEffect;
    public SprintEffect[] SprintEffects;
    public Material HeroMaterial;
    public Color ChargedColor;
    public Color NonChargedCOlor;

    [Header("Special Power Energy Bars")]
    public JetPackCoolDown PantherPowerEnergyMeter;
    public JetPackCoolDown FlashSprintEnergyMeter;
    public JetPackCoolDown GroundBreakerEnergyMeter;

    [Header("Panther Spawn Positions")]
    public GameObject LeftSidePantherSpawnPosition;
    public GameObject RightSidePantherSpawnPositon;
    public GameObject FrontSidePantherSpawnPosition;
    /// <summary>
    /// Picked anew on each PantherPower call from the left, right or front spawn point.
    /// </summary>
    private GameObject PantherSpawnPosition;

    private PowersPoseHandler animatorHandler;
    private PlayerFightHandler playerFightHandler;
    private PlayerHandler playerHandler;
    [Header("Laser Eye Objects")]
    public LineRenderer LeftEyeLaser;
    public LineRenderer RightEyeLaser;
    public bool IsSprinting;
    public GameObject LeftEye;
    public GameObject RightEye;
    private RaycastHit raycastHit;
    /// <summary>
    /// Static, so it is shared by every instance of this class; this class only ever sets it to
    /// true.
    /// </summary>
    public static bool IsPantherAttacking;
    public bool IsLaserAttack;
    [Header("Enemies in Attack Radius")]
    [SerializeField]
    private List<GameObject> EnemiesinRadius;
    private GameObject Target;
    /// <summary>
    /// Empty GameObject made in Awake. It is the placeholder entry in EnemiesinRadius and the
    /// fallback target of GetRandomEnemy.
    /// </summary>
    private GameObject G;
    public GameObject FakePantherPosition;
    public AudioSource audioSor;
    public AudioClip FlashSoundEffect;
    public LayerMask AttackMask;

    [Header("Catman Powers")]
    public GameObject[] Claws;
    public GameObject[] NailPoints;
    public GameObject NailPrefab;
    public GameObject[] FootNailPoints;
    public Transform ExplosionPoint;
    public GameObject NailEffect;


    PersonController personController;
    GameObject CheckObject;
    public Color ActiveColor;
    public float ColorLerpRate = 2f;
    /// <summary>
    /// Passing 1 shows every claw and any other value hides them all; ToggleFeetClaws uses the same
    /// rule for FootNailPoints.
    /// </summary>
    public void ToggleClaws(int x)
    {
        bool flag = x == 1 ? true : false;
        foreach (GameObject nail in Claws)
        {
            nail.SetActive(flag);
        }
    }

    public void ToggleFeetClaws(int x)
    {
        bool flag = x == 1 ? true : false;
        foreach (GameObject claws in FootNailPoints)
        {
            claws.SetActive(flag);
        }
    }

    void Awake()
    {
        G = new GameObject();
        audioSor = GetComponent<AudioSource>();
        ToggleClaws(0);
        ToggleFeetClaws(0);
        animatorHandler = GetComponent<PowersPoseHandler>();
        playerFightHandler = GetComponent<PlayerFightHandler>();
        playerHandler = GetComponent<PlayerHandler>();
        EnemiesinRadius = new List<GameObject>();


        if (LeftEye)
        {
            LeftEyeLaser = LeftEye.GetComponent<LineRenderer>();
        }
        if (RightEye)
        {
            RightEyeLaser = RightEye.GetComponent<LineRenderer>();
        }


        // Without includeInactive this finds only active children, so the sprint objects must
        // still be active here. ToggleSprintEffect(false) hides them next, and from then on it
        // works on this cached array.
        SprintEffects = GetComponentsInChildren<SprintEffect>();

        foreach (SprintEffect trailFx in SprintEffects)
        {
            if (trailFx.gameObject.GetComponent<TrailRenderer>())
            {
                // Each trail tapers from a width of 0.25 at its head to 0 at its tail.
                trailFx.gameObject.GetComponent<TrailRenderer>().startWidth = .25f;
                trailFx.gameObject.GetComponent<TrailRenderer>().endWidth = 0f;
            }
        }

        // The keyword has to be on for the _EmissionColor that SetColor writes to show. Because
        // this is a material asset, the change reaches every renderer that shares it.
        HeroMaterial.EnableKeyword("_EMISSION");
        ToggleSprintEffect(false);
        SetColor(ChargedColor);
        ActiveColor = ChargedColor;
        // Overrides the field's initial 100: level 1 gives 5, and level 4 gives 5 + 3 × 2 = 11.
        GroundAttackDamage = 5 + (UserPrefs.currentLevel - 1) * 2;
    }

    /// <summary>
    /// If the singleton lookup throws, for example because the instance, its HUD or the listener is
    /// absent, the meters fall back to a scene search. Either way all three meters end up on the
    /// same bar, so the powers draw on one pool.
    /// </summary>
    void Start()
    {
        personController = GetComponent<PersonController>();
        try
        {
            GroundBreakerEnergyMeter = CarDerby2017.ManagerOperations.instance.HUD.GetComponent<HUDMenuEventListner>().EnergyBar;
            FlashSprintEnergyMeter = CarDerby2017.ManagerOperations.instance.HUD.GetComponent<HUDMenuEventListner>().EnergyBar;
            PantherPowerEnergyMeter = CarDerby2017.ManagerOperations.instance.HUD.GetComponent<HUDMenuEventListner>().EnergyBar;
        }
        catch (System.Exception)
        {
            GroundBreakerEnergyMeter = FindObjectOfType<HUDMenuEventListner>().EnergyBar;
            FlashSprintEnergyMeter = FindObjectOfType<HUDMenuEventListner>().EnergyBar;
            PantherPowerEnergyMeter = FindObjectOfType<HUDMenuEventListner>().EnergyBar;
        }
    }

    public void ToggleSprintEffect(bool Toggle)
    {
        foreach (SprintEffect trailFX in SprintEffects)
        {
            trailFX.gameObject.SetActive(Toggle);
        }
    }
    /// <summary>
    /// Both end points go to the zero vector, so the beam has no length and no longer shows.
    /// </summary>
    private void ResetLaserEye(LineRenderer LaserSource)
    {
        LaserSource.SetPosition(0, Vector3.zero);
        LaserSource.SetPosition(1, Vector3.zero);
    }
    private void ResetLaser()
    {
        ResetLaserEye(LeftEyeLaser);
        ResetLaserEye(RightEyeLaser);
        IsLaserAttack = false;
    }

    public void DrawLaser(GameObject LaserSourceObject, LineRenderer LaserSource, GameObject Destination)
    {
        LaserSource.SetPosition(0, LaserSourceObject.transform.position);
        // The beam ends HeightOffset above the target's pivot, so a target at y 0 gets an end
        // point at y 1.5 by default.
        LaserSource.SetPosition(1, Destination.transform.position + new Vector3(0, HeightOffset, 0));
    }

    public void DrawLaser(Vector3 LaserSourceObject, LineRenderer LaserSource, Vector3 Destination)
    {
        LaserSource.SetPosition(0, LaserSourceObject);
        LaserSource.SetPosition(1, Destination + new Vector3(0, HeightOffset, 0));
    }

    public void DrawLeftEyeLaser(Vector3 Target)
    {
        DrawLaser(LeftEye.transform.position, LeftEyeLaser, Target);
    }

    public void DrawRightEyeLaser(Vector3 Target)
    {
        DrawLaser(RightEye.transform.position, RightEyeLaser, Target);
    }

    public void DrawLeftEyeLaser(GameObject Target)
    {
        DrawLaser(LeftEye, LeftEyeLaser, Target);
    }

    public void DrawRightEyeLaser(GameObject Target)
    {
        DrawLaser(RightEye, RightEyeLaser, Target);
    }

    /// <summary>
    /// Runs only when started through StartCoroutine, and applies the claw state after Delay
    /// seconds.
    /// </summary>
    public IEnumerator ToggleClaws_WithDelay(float Delay, int flag)
    {
        yield return new WaitForSeconds(Delay);
        ToggleClaws(flag);
    }

    /// <summary>
    /// The claws hide 1.2 seconds later. The area sweep runs with IsJumpForce false, so it also
    /// empties EnemiesinRadius, and only the player's camera shakes.
    /// </summary>
    public void InitiateSuperJumpEffect()
    {
        StartCoroutine(ToggleClaws_WithDelay(1.2f, 0));
        ResetSuperJump();
        Instantiate(SuperJumpEffect, transform.position, transform.rotation);
        StartCoroutine(ApplyForceOnAllObjectsUnderRadius(1, false));
        if (personController.isPlayer){
            ShakeCamera();    
        }
    }

    /// <summary>
    /// IsRobot returns true for any object, so this is true exactly when the list has at least one
    /// entry.
    /// </summary>
    private bool HasRobot()
    {
        foreach (GameObject enemy in EnemiesinRadius)
        {
            if (IsRobot(enemy))
            {
                return true;
            }
        }

        return false;
    }

    private void OnDrawGizmos()
    {
        Gizmos.DrawSphere(transform.position, AttackRadius);
    }

    /// <summary>
    /// Returns one entry per collider found within AttackRadius on AttackMask, so a GameObject with
    /// several colliders appears more than once.
    /// </summary>
    public GameObject[] NearbyEnemies()
    {
        Collider[] colliders = Physics.OverlapSphere(transform.position, AttackRadius, AttackMask);
        GameObject[] G = new GameObject[colliders.Length];

        for (int i = 0; i < G.Length; i++)
        {
            G[i] = colliders[i].transform.gameObject;
        }
        return G;
    }

    /// <summary>
    /// A car is checked first and takes the hit through CarHealth with the true flag. Otherwise a
    /// character takes it through PersonController with the false flag, and any other object is
    /// ignored.
    /// </summary>
    public void ApplyDamage_Single(GameObject G, float Damage)
    {
        if (IsCar(G))
        {
            CarHealth CH = G.GetComponent<CarHealth>();
            CH.TakeDamage(GroundAttackDamage,true);
        }
        else if (IsCharacter(G))
        {
            PersonController CP = G.GetComponent<PersonController>();
            CP.TakeDamage(GroundAttackDamage,false);
        }
    }

    public float HeightOffset = 1.5f;
    /// <summary>
    /// Also sets the laser ray length, which is twice this value: 80 by default.
    /// </summary>
    public float AttackRadius = 40;
    public int GroundAttackDamage = 100;
    /// <summary>
    /// Holds the results of the last sweep so they can be looked at in the inspector; it is cleared
    /// on each call.
    /// </summary>
    public List<GameObject> test= new List<GameObject>();
    public float RightOffset = 5;
    public IEnumerator ApplyForceOnAllObjectsUnderRadius(int DividedBy = 1, bool IsJumpForce = false)
    {
        // A new empty GameObject is created on every call, written over handled entries in the
        // local array, and destroyed at the end.
        GameObject G = new GameObject();
        // The short wait means the sweep runs in a later frame than the call that started it.
        yield return new WaitForSeconds(.01f);
        GameObject[] enemiesObjects = NearbyEnemies();
        test.Clear();
        for (int i = 0; i < enemiesObjects.Length; i++)
        {
            test.Add(enemiesObjects[i]);
            if (IsCar(enemiesObjects[i]))
            {
                CarHealth CH = enemiesObjects[i].GetComponent<CarHealth>();
                // Each handled slot is replaced by the temporary object once its component has
                // been fetched.
                enemiesObjects[i] = G;
                CH.TakeDamage(GroundAttackDamage,true);
            }
            else if (IsCharacter(enemiesObjects[i]))
            {
                PersonController CP = enemiesObjects[i].GetComponent<PersonController>();
                enemiesObjects[i] = G;
                CP.TakeDamage(GroundAttackDamage, false);
            }
        }

        // A jump-force sweep spawns the landing effect; any other sweep empties the enemy list
        // instead.
        if (IsJumpForce)
        {
            Instantiate(LandJumpEffect, transform.position, transform.rotation);
        }else
        {
            EnemiesinRadius.Clear();
        }
        Destroy(G);
    }
    public bool IsCar(GameObject G)
    {
        return (G.GetComponent<CarHealth>()) ? true : false;
    }

    public bool IsCharacter(GameObject G)
    {
        return (G.GetComponent<PersonController>()) ? true : false;
    }

    /// <summary>
    /// Returns true for every input, so each check that calls it passes.
    /// </summary>
    public bool IsHumanGangster(GameObject G)
    {
        return true;
    }

    public bool IsRobot(GameObject G)
    {
        return true;
    }

    private void ResetPantherPose()
    {
        animatorHandler.SetPantherPose(false);
    }
    /// <summary>
    /// Turns on refill for the shared bar and schedules a single pose reset 0.12 seconds later,
    /// skipping it when one is already pending. It then spawns the panther on the left if that side
    /// is clear, else on the right, else in front.
    /// </summary>
    public void PantherPower()
    {
        PantherPowerEnergyMeter.IsRefillEnabled = true;

        if (!IsInvoking("ResetPantherPose"))
        {
            Invoke("ResetPantherPose", .12f);
        }

        // Play special effect, and get panther out
        if (HasSpaceOnLeftSide())
        {
            PantherSpawnPosition = LeftSidePantherSpawnPosition;
        }
        else if (HasSpaceOnRightSide())
        {
            PantherSpawnPosition = RightSidePantherSpawnPositon;
        }
        else
        {
            PantherSpawnPosition = FrontSidePantherSpawnPosition;
        }

        // A crosshair ray up to 1000 units on TargetLayers picks a Gangster directly. Any other
        // hit, or a miss, falls back to the first EnemiesinRadius entry, or to G when the list is
        // empty.
        if (Physics.Raycast(UGUICrossHair.Instance.RaycastFromCrossHair(), out raycastHit, 1000, TargetLayers))
        {


            if ((raycastHit.transform).CompareTag("Gangster"))
            {
                Target = raycastHit.transform.gameObject;
            }
            else
            {
                CheckObject = GetRandomEnemy();
                if (IsHumanGangster(CheckObject))
                {
                    Target = CheckObject;
                }
                else
                {
                    Target = FakePantherPosition;
                }
            }

        }
        else
        {
            CheckObject = GetRandomEnemy();
            if (IsHumanGangster(CheckObject))
            {
                Target = CheckObject;
            }
            else
            {
                Target = FakePantherPosition;
            }
        }

        Panther.transform.position = PantherSpawnPosition.transform.position;
        // The facing comes from the hero's position rather than the spawn point, so the panther
        // heads parallel to the line from the hero to the target.
        Panther.transform.rotation = Quaternion.LookRotation(Target.transform.position - transform.position);
        // Unparenting lets the panther move on its own instead of following the hero's transform.
        Panther.transform.parent = null;
        Instantiate(PuffExplosion, Panther.transform.position, Panther.transform.rotation);
        Panther.SetActive(true);
        IsPantherAttacking = true;
        ResetTarget();
    }

    private void ResetTarget()
    {
        Target = null;
        ResetLaser();
    }
    /// <summary>
    /// Returns the first entry, since every entry passes IsHumanGangster. The loop variable hides
    /// the field, so the fallback is written as this.G.
    /// </summary>
    private GameObject GetRandomEnemy()
    {
        foreach (GameObject G in EnemiesinRadius)
        {
            if (IsHumanGangster(G))
            {
                return G;
            }
        }

        return this.G;
    }

    private bool HasSpaceOnLeftSide()
    {
        return HasSpace(LeftSideRaycaster);
    }

    private bool HasSpaceOnRightSide()
    {
        return HasSpace(RightSideRaycaster);
    }

    /// <summary>
    /// True when a ray of RaycastLength along the raycaster's forward hits nothing on
    /// InterruptionLayers.
    /// </summary>
    private bool HasSpace(GameObject G)
    {
        return Physics.Raycast(G.transform.position, G.transform.forward, RaycastLength, InterruptionLayers) ? false : true;
    }

    public void ResetSuperJump()
    {
    }

    /// <summary>
    /// Sets IsSprinting, which StopSprinting checks, so a second stop call does nothing.
    /// </summary>
    public void StartSprinting()
    {
        ToggleSprintEffect(true);
        animatorHandler.Toggle_SprintingPose(true);
        FlashSprintEnergyMeter.StartConsumptionLoop();
        IsSprinting = true;

        playerHandler.UpdateLocomotionSpeed(SprintingSpeed);

    }
    /// <summary>
    /// Hands the main camera to the shake component for one second, then StopCamera, invoked by
    /// name, gives control back to CameraController.
    /// </summary>
    public void ShakeCamera()
    {
        Camera.main.gameObject.GetComponent<RFX4_CameraShake>().enabled = true;
        Camera.main.gameObject.GetComponent<CameraController>().enabled = false;
        Invoke("StopCamera", 1f);
    }
    public void StopCamera()
    {
        Camera.main.gameObject.GetComponent<RFX4_CameraShake>().enabled = false;
        Camera.main.gameObject.GetComponent<CameraController>().enabled = true;
    }

    public void StopSprinting()
    {
        if (IsSprinting)
        {
            StopFlashSound();
            SetCameraFree_Toggle(true);
            ToggleSprintEffect(false);
            animatorHandler.Toggle_SprintingPose(false);
            FlashSprintEnergyMeter.StopConsumptionLoop();
            IsSprinting = false;
            playerHandler.ResetNormalMovementSpeed();
        }
    }

    public void SetColor(Color C)
    {
        HeroMaterial.SetColor("_EmissionColor", C);
    }

    /// <summary>
    /// Clearing loop keeps a later Play of this source from repeating.
    /// </summary>
    public void StopFlashSound()
    {
        if (audioSor.isPlaying)
        {
            audioSor.Stop();
        }

        audioSor.loop = false;
    }
    /// <summary>
    /// Spawns one nail at each entry in NailPoints with that point's rotation. It marks the nail as
    /// an enemy attack unless this character is the player, and hides the claws 0.2 seconds later.
    /// </summary>
    public void ThrowNailProjectiles()
    {
        Debug.Log("Nail Projectiles Call");

        Instantiate(PuffExplosion, ExplosionPoint.position, ExplosionPoint.rotation);
        NailEffect.SetActive(false);

        StartCoroutine(ToggleClaws_WithDelay(.2f, 0));
        foreach (GameObject Point in NailPoints)
        {
            GameObject Projectile = Instantiate(NailPrefab, Point.transform.position, Point.transform.rotation);
            ProjectileNails nail = Projectile.GetComponent<ProjectileNails>();
            nail.IsEnemyAttack = personController.isPlayer ? false : true;
        }
    }
    /// <summary>
    /// Shows the nail effect and claws and starts the animation; ThrowNailProjectiles hides the
    /// effect and claws again.
    /// </summary>
    public void InitNailAttack()
    {
        Debug.Log("LOl");
        NailEffect.SetActive(true);
        ToggleClaws(1);
        animatorHandler.NailAttack();
        animatorHandler.SetFightingPose(false);
    }

    public void InitLaserAttack()
    {
        IsLaserAttack = true;
        animatorHandler.SetLaserAttackPose();
    }

    public void InitSuperGroundAttack()
    {
        Debug.Log("LOl");
        // Ignored while a super jump is already under way, so repeated presses do not restart it.
        if (!animatorHandler.IsSuperJumping())
        {
            animatorHandler.SetFightingPose(false);
            animatorHandler.SetSuperJump();
            ToggleClaws(1);
        }
    }
    void Update()
    {
        if (CnInputManager.GetButtonDown("NailAttack") & personController.isPlayer)
        {
            ProjectileAttack();
        }

        if (CnInputManager.GetButtonDown("SuperJump") & personController.isPlayer)
        {
            InitSuperGroundAttack();
        }
    }


    public void ProjectileAttack()
    {
        // All four listed hero types start the same nail attack; any other type does nothing.
        switch (ManagerOperations.instance.personAccounts.playerType)
        {
            case PlayerType.CATMAN:
                InitNailAttack();
                break;
            case PlayerType.SKULLHERO:
                InitNailAttack();
                break;
            case PlayerType.PANTHER:
                InitNailAttack();
                break;
            case PlayerType.SUPERHERO:
                InitNailAttack();
                break;
            default:
                break;
        }


    }

    /// <summary>
    /// Target is cleared first, so a miss leaves it null. The ray starts 1.5 units up and runs for
    /// AttackRadius × 2 on AttackMask, while the debug ray is drawn from 1 unit up.
    /// </summary>
    private void FindLaserTarget()
    {
        RaycastHit hit;
        Target = null;
        Debug.DrawRay(transform.position + new Vector3(0, 1, 0), transform.forward * AttackRadius * 2f, Color.green);
        if (Physics.Raycast(transform.position + new Vector3(0, 1.5f, 0), transform.forward, out hit, AttackRadius * 2, AttackMask))
        {
            Target = hit.transform.gameObject;
            Debug.Log("Target is: " + Target.gameObject);
        }
    }

    private void ResetLaserPose()
    {
    }

    /// <summary>
    /// On a hit, the hero faces the target, both beams are drawn, the effect spawns HeightOffset
    /// above it and damage is applied. On a miss, a fake beam is drawn instead. Either way,
    /// ResetTarget runs 0.5 seconds later to collapse the beams and clear IsLaserAttack.
    /// </summary>
    public void LaserPower()
    {
        FindLaserTarget();
        if (Target)
        {
            transform.LookAt(Target.transform);
            Debug.Log("Laser Target is " + Target.gameObject);
            DrawLeftEyeLaser(Target);
            DrawRightEyeLaser(Target);
            Instantiate(LaserPostEffect, Target.transform.position + new Vector3(0, HeightOffset, 0), Target.transform.rotation);
            ApplyDamage_Single(Target, GroundAttackDamage);
        }
        else
        {
            Debug.Log("Fake Laser");
            DrawFakeLaser();
        }
        Invoke("ResetTarget", .5f);
    }

    private void DrawFakeLaser()
    {
        // The beam ends 10 units ahead of the hero along his forward, HeightOffset up.
        Vector3 FakeTarget = transform.position + transform.forward * 5f + transform.up * HeightOffset;
        FakeTarget += transform.forward * 5f;
        DrawLeftEyeLaser(FakeTarget);
        DrawRightEyeLaser(FakeTarget);
    }

    private void AllignPlayerWithCamera()
    {
    }

    private void SetCameraFree_Toggle(bool b)
    {
    }

    public bool IsEnemyAlreadyInList(GameObject G)
    {
        return EnemiesinRadius.Contains(G);
    }

    /// <summary>
    /// Ignores an enemy that is already listed. Otherwise it fills the first placeholder slot, if
    /// there is one, before appending: [A, G, B] plus C gives [A, C, B].
    /// </summary>
    public void AddToEnemies(GameObject Enemy)
    {
        if (EnemiesinRadius.Count > 0)
        {
            if (EnemiesinRadius.Contains(Enemy))
            {
                return;
            }
            else if (EnemiesinRadius.Contains(G))
            {
                EnemiesinRadius[EnemiesinRadius.IndexOf(G)] = Enemy;
            }
            else
            {
                EnemiesinRadius.Add(Enemy);
            }
        }
        else
        {
            EnemiesinRadius.Add(Enemy);
        }
    }

    /// <summary>
    /// List.Remove takes out only the first matching entry.
    /// </summary>
    public void RemoveEnemy(GameObject G)
    {
        if (EnemiesinRadius.Contains(G))
        {
            if (IsHumanGangster(G))
            {
            }
            EnemiesinRadius.Remove(G);
        }
    }

    /// <summary>
    /// Swaps the entry for the placeholder so that the list keeps its length and order; the
    /// parameter hides the field, so it is written as this.G.
    /// </summary>
    public void ReprocessEnemyList(GameObject G)
    {
        if (EnemiesinRadius.Contains(G))
        {
            EnemiesinRadius[EnemiesinRadius.IndexOf(G)] = this.G;
        }
    }
}
