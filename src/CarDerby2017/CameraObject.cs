/*
 * Keeps flat indicator transforms under the player and each enemy, copying their x, z and yaw
 * every frame while keeping each indicator's own height. Awake publishes the component as a static
 * instance, and Start hides every indicator. InitPlayer and Init, called from elsewhere, fill the
 * player and enemy references that Update reads. An indicator hides whenever its target is missing
 * or destroyed.
 */
using UnityEngine;

namespace CarDerby2017
{
    public class CameraObject : MonoBehaviour
    {
        /// <summary>
        /// Set by the latest Awake, so a second instance in the scene would replace the first.
        /// </summary>
        public static CameraObject instance;

        public Transform playerindicator;
        /// <summary>
        /// Matched to enemies by index, so it needs at least as many entries as
        /// personAccounts.enemies.
        /// </summary>
        public Transform[] enemyIndicator;
        public MeshRenderer mesh;

        public ManagerOperations managerOperations;

        public GameObject player = null;
        public GameObject[] enemies;

        void Awake()
        {
            instance = this;
        }

        // Use this for initialization
        void Start()
        {
            managerOperations = ManagerOperations.instance;
            MyStart();
        }

        void MyStart()
        {
            playerindicator.gameObject.SetActive(false);
            for (int i = 0; i < enemyIndicator.Length; i++)
            {
                enemyIndicator[i].gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Sizes enemies to the person list, leaving a null slot wherever an enemy or its
        /// personController is missing; Update hides the indicator for such a slot.
        /// </summary>
        public void Init()
        {
            enemies = new GameObject[managerOperations.personAccounts.enemies.Length];

            for (int i = 0; i < enemies.Length; i++)
            {
                if (managerOperations.personAccounts.enemies[i] != null && managerOperations.personAccounts.enemies[i].personController)
                {
                    enemies[i] = managerOperations.personAccounts.enemies[i].personController.gameObject;
                }
            }
        }

        /// <summary>
        /// Fetches the manager again, so this works even when called before Start.
        /// </summary>
        public void InitPlayer()
        {
            managerOperations = ManagerOperations.instance;
            player = managerOperations.personAccounts.player.gameObject;
        }

        // Update is called once per frame
        void Update()
        {
            if (player)
            {
                playerindicator.gameObject.SetActive(true);
                // Keeps the indicator's own y so it stays at its layer height, and keeps only yaw
                // so it lies flat.
                playerindicator.transform.position = new Vector3(player.transform.position.x, playerindicator.transform.position.y, player.transform.position.z);
                playerindicator.transform.eulerAngles = new Vector3(0f, player.transform.eulerAngles.y, 0f);
            }
            else
            {
                playerindicator.gameObject.SetActive(false);
            }

            for (int i = 0; i < enemies.Length; i++)
            {
                if (enemies[i])
                {
                    enemyIndicator[i].gameObject.SetActive(true);
                    enemyIndicator[i].transform.position = new Vector3(enemies[i].transform.position.x, enemyIndicator[i].transform.position.y, enemies[i].transform.position.z);
                    enemyIndicator[i].transform.eulerAngles = new Vector3(0f, enemies[i].transform.eulerAngles.y, 0f);
                }
                else
                {
                    enemyIndicator[i].gameObject.SetActive(false);
                }
            }

            // The mesh shows when a player exists or the enemy array has any slots, even if every
            // slot is empty.
            if (player || enemies.Length > 0)
            {
                mesh.enabled = true;
            }
            else
            {
                mesh.enabled = false;
            }
        }
    }
}
