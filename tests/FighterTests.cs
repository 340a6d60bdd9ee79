/*
 * Drives on-foot play through the game's own input: the sit button leaving and boarding the car,
 * walking with the stick, an AI driver bailing out to fight, the nail, super jump, laser and
 * panther powers, sprint energy, death as a ragdoll, and the player's respawns until the level
 * fails. Most tests start from Play.OnFoot in level 4, and OnFootFacingEnemy freezes the single
 * enemy a set distance straight ahead, so hits depend only on range and facing. Buttons and axes
 * go through PlayerHost.Run, UI methods through Game.Tap, and Game.Wait lets frames pass before
 * each check.
 */
using CarDerby2017;
using UnityEngine;
using Xunit;

public class FighterTests
{
    /// <summary>Level 4 with the player out of his car, facing the one enemy, who stands still some metres ahead.</summary>
    static (PersonController player, PersonController enemy) OnFootFacingEnemy(float distance)
    {
        Play.OnFoot();
        PersonController player = Play.Player, enemy = Play.Manager.personAccounts.enemies[0].personController;
        Assert.Equal(PersonMode.FreeWalk, player.personMode);
        Assert.Equal(PersonMode.Combat, enemy.personMode);
        // The controller, its NavMeshController and the NavMeshAgent are all turned off, so the
        // enemy stays where it is placed.
        enemy.enabled = false;
        enemy.GetComponent<NavMeshController>().enabled = false;
        enemy.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
        player.transform.position = new Vector3(20, 0, 40);
        // Identity rotation faces the player along +z, so the enemy placed at z = 40 + distance
        // stands straight ahead of him.
        player.transform.rotation = Quaternion.identity;
        enemy.transform.position = new Vector3(20, 0, 40 + distance);
        Game.Wait(0.1f);
        return (player, enemy);
    }

    [Fact]
    public void SitButtonLeavesTheCarTheStickWalksAndSitBoardsAgain()
    {
        Game.Boot();
        Play.Level(4);
        // Three seconds lets the player board his starting car, car 0, before the sit button is
        // tapped.
        Game.Wait(3);
        CarStatus car = Play.Manager.carAccounts.cars[0];
        Game.Tap("HUD", "ToggleSitButton");
        Game.Wait(2.5f);
        PersonController player = Play.Player;
        Assert.Equal(PersonMode.FreeWalk, player.personMode);
        Assert.False(car.occupied);
        // Leaving the car also unparents the player from it.
        Assert.Null(player.transform.parent);

        Vector3 start = player.transform.position;
        PlayerHost.Run("axis Vertical 1");
        Game.Wait(1);
        PlayerHost.Run("axis Vertical 0");
        // Holding Vertical at 1 for one second must carry him more than 2 units.
        Assert.True(Vector3.Distance(start, player.transform.position) > 2);

        Game.Tap("HUD", "ToggleSitButton");
        // On foot, the sit button first switches him to WalkTowardsCar; the 8 s wait covers the
        // walk and the boarding.
        Assert.Equal(PersonMode.WalkTowardsCar, player.personMode);
        Game.Wait(8);
        Assert.Equal(PersonMode.Drive, player.personMode);
        Assert.True(player.personStatus.IsInCar);
    }

    [Fact]
    public void AHurtAiDriverBailsOutAndFightsThePlayerOnFoot()
    {
        Game.Boot();
        Play.Level(4);
        Game.Wait(3);
        Game.Tap("HUD", "ToggleSitButton");
        Game.Wait(3);
        PersonController enemy = Play.Manager.personAccounts.enemies[0].personController;
        // Once the player is out, the enemy driver leaves its car and fights; within 15 s it must
        // cost the player health.
        Assert.False(enemy.personStatus.IsInCar);
        Assert.Equal(PersonMode.Combat, enemy.personMode);
        float health = Play.Player.currHealth;
        Game.Wait(15);
        Assert.True(Play.Player.currHealth < health);
    }

    [Fact]
    public void NailsHitTheEnemyAheadWithDamageGrowingWithTheLevel()
    {
        var (player, enemy) = OnFootFacingEnemy(6);
        float health = enemy.currHealth;
        PlayerHost.Run("button NailAttack");
        Game.Wait(1);
        // With the enemy 6 units ahead, one nail attack must take 1 + 3 * 1.5 = 5.5 health,
        // compared to three decimals.
        Assert.Equal(health - (1 + 3 * 1.5f), enemy.currHealth, 3);
    }

    [Fact]
    public void SuperJumpDamagesEveryoneInItsRadiusAndLaserTheTargetAhead()
    {
        var (player, enemy) = OnFootFacingEnemy(10);
        float health = enemy.currHealth;
        // Each jump takes 5 + 3 * 2 = 11 health from the enemy 10 units away, so the checks expect
        // 11 and then 22 lost.
        int damage = 5 + 3 * 2;
        for (int jump = 1; jump <= 2; jump++)
        {
            PlayerHost.Run("button SuperJump");
            Game.Wait(1.5f);
            Assert.Equal(health - jump * damage, enemy.currHealth, 3);
        }

        Game.Tap("Catman", "InitLaserAttack");
        Game.Wait(0.4f);
        // The laser adds one more 11, for 33 in total, and the second point of its left-eye line
        // must end within 0.5 units of the enemy's z.
        Assert.Equal(health - 3 * damage, enemy.currHealth, 3);
        Assert.True(Mathf.Abs(enemy.transform.position.z - player.GetComponent<SpecialPowersHandler>().LeftEyeLaser.positions[1].z) < 0.5f);
    }

    [Fact]
    public void PantherComesOutAndSprintDrainsTheEnergyThatRefillsAfter()
    {
        var (player, enemy) = OnFootFacingEnemy(10);
        SpecialPowersHandler powers = player.GetComponent<SpecialPowersHandler>();
        Game.Tap("Catman", "PantherPower");
        Assert.True(powers.Panther.activeSelf);
        // The panther is shown and taken out of the hero's hierarchy.
        Assert.Null(powers.Panther.transform.parent);

        JetPackCoolDown energy = Play.Manager.HUD.GetComponent<HUDMenuEventListner>().EnergyBar;
        float speed = player.GetComponent<ThirdPersonCharacter>().moveSpeed;
        Game.Tap("Catman", "StartSprinting");
        // Sprinting multiplies moveSpeed by SprintingSpeed, and StopSprinting puts back the exact
        // earlier value.
        Assert.Equal(speed * powers.SprintingSpeed, player.GetComponent<ThirdPersonCharacter>().moveSpeed);
        Game.Wait(1.5f);
        // After 1.5 s of sprinting the energy has dropped below 0.6; once sprinting stops, it must
        // gain more than 0.2 within one second.
        Assert.True(energy.Energy < 0.6f);
        Game.Tap("Catman", "StopSprinting");
        Assert.Equal(speed, player.GetComponent<ThirdPersonCharacter>().moveSpeed);
        float drained = energy.Energy;
        Game.Wait(1);
        Assert.True(energy.Energy > drained + 0.2f);
    }

    [Fact]
    public void AKilledFighterBecomesARagdoll()
    {
        var (player, enemy) = OnFootFacingEnemy(10);
        // A 1000 hit kills at once: the ragdoll shows, the mesh hides and the collider turns off.
        // With the only enemy dead, the level completes within 1.1 s.
        enemy.TakeDamage(1000);
        Assert.True(enemy.Ragdoll.activeSelf);
        Assert.False(enemy.personMesh.gameObject.activeSelf);
        Assert.False(enemy.GetComponent<Collider>().enabled);
        Game.Wait(1.1f);
        Assert.Equal(GameManager.GameState.LEVELCOMPLETE, Game.State);
    }

    [Fact]
    public void AFallenPlayerRespawnsWhileRespawnsRemainThenTheLevelFails()
    {
        Play.OnFoot();

        // The respawn count is read again on each pass. Each fall to y = -50 must, within a
        // second, give a new player object with 115 health while the game stays in GAMEPLAY.
        for (int respawn = 0; respawn < Play.Manager.progressionManager.GetNoOfPlayerRespawns(); respawn++)
        {
            PersonController before = Play.Player;
            before.transform.position = new Vector3(0, -50, 0);
            Game.Wait(1);
            Assert.True(Play.Player);
            Assert.NotSame(before, Play.Player);
            Assert.Equal(115, Play.Player.currHealth, 3);
            Assert.Equal(GameManager.GameState.GAMEPLAY, Game.State);
        }
        PersonController last = Play.Player;
        // With the respawns used up, raising playerInTrigger must within 2 s destroy the last
        // player and crash the level while the enemy stays alive.
        Play.Manager.playerInTrigger = true;
        Game.Wait(2);
        // Assert.False on a UnityEngine.Object uses its bool conversion, which turns false once
        // the object is destroyed.
        Assert.False(last);
        Assert.True(Play.Manager.personAccounts.enemies[0].IsAlive());
        Assert.Equal(GameManager.GameState.CRASHED, Game.State);
    }
}
