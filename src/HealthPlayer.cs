/*
 * Tracks player health, plays hit feedback on damage, and at zero hides the player and spawns a
 * ragdoll in its place. ApplyDamage lowers health, sends the value to the Animator's Health
 * integer and sets canAttack on the fight handler. ReplinishFullHealth restores the starting value
 * only once for each component instance.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class HealthPlayer : MonoBehaviour
{
	
    private Animator m_Animator;
    private PlayerFightHandler m_fightHandler;
    PowersPoseHandler animHandler;
    public GameObject ragdoll;
    private float totalhealth ;
    public ParticleSystem hitEffect;
    public AudioClip PlayerHitClip;
    public AudioSource PlayerAudio;
    public int health = 100;
    int OriginalHealth;
    bool IsReplinished;
	
    void Start()
    {
       OriginalHealth = health;
        PlayerAudio = GetComponent<AudioSource>();
        m_Animator = GetComponent<Animator>();
        m_fightHandler = GetComponent<PlayerFightHandler>();
        animHandler = GetComponent<PowersPoseHandler>();
        totalhealth = health;
    }
    public void ReplinishFullHealth()
    {
        // IsReplinished is never cleared in this class, so only the first call restores health.
        if (!IsReplinished)
        {
            health = OriginalHealth;
            UpdateHealthBar();
            m_Animator.SetInteger("Health", health);
            IsReplinished = true;
        }
    }
    private void OnEnable()
    {
      
    }
    public void ApplyDamage(int damage)
    {
        // The hit sound plays even when health is already zero; everything after it runs only
        // while health is above zero.
        PlayerAudio.PlayOneShot(PlayerHitClip);
        if (health > 0 )
        {
            hitEffect.Stop();
            hitEffect.Play();
            
            // Damage that would reach or pass zero clamps health to zero: 30 health taking 30 or
            // 50 damage ends at 0, and both fight modes are switched off.
            if (health - damage > 0)
            {
                health -= damage;
                m_fightHandler.canAttack = true;
                
            }
            else
            {
                health = 0;
                GetComponent<PlayerFightHandler>().HandleisGunFight(false);
                GetComponent<PlayerFightHandler>().HandleisMeleeFight(false);
            }
			UpdateHealthBar();
            m_Animator.SetInteger("Health", health);
			// The ragdoll is spawned at the player's position and rotation after the player object
			// is deactivated; the rest of this call still runs.
			if(health == 0)
			{
				gameObject.SetActive(false);
				Instantiate(ragdoll, transform.position, transform.rotation);
			}
        }
        
    }
	public void UpdateHealthBar() 
	{
		
	}
  
    private void DeathHandling()
    {
        m_Animator.enabled = false;
        GetComponent<ThirdPersonUserControl>().enabled =false;
        GetComponent<HealthPlayer>().enabled = false;
        GetComponent<PlayerFightHandler>().enabled = false;
        GetComponent<Rigidbody>().isKinematic = true;
    }
}
