/*
 * Tests the grappling hook from a fixed stance in level 4. OnFootAt puts the player on foot at a
 * chosen place and yaw, disables the enemy and moves it to (-40, 0, -40), then waits a second. A
 * grapple at a light body drags that body to the hero. A grapple at a wall flies the hero onto it
 * to climb, and from there the vertical axis climbs on, walks off the top or drops back down.
 */
using CarDerby2017;
using UnityEngine;
using Xunit;

public class GrappleTests
{
    /// <summary>Level 4, the player on foot, standing still, facing along +z from where he stands.</summary>
    static PersonController OnFootAt(Vector3 position, float yaw)
    {
        Play.OnFoot();
        PersonController enemy = Play.Manager.personAccounts.enemies[0].personController;
        enemy.enabled = false;
        enemy.transform.position = new Vector3(-40, 0, -40);
        PersonController player = Play.Player;
        player.transform.position = position;
        // Yaw turns the player about y: 90 faces +x (toward the crate test's target) and 0 faces
        // +z (toward the wall).
        player.transform.rotation = Quaternion.Euler(0, yaw, 0);
        Game.Wait(1);
        return player;
    }

    [Fact]
    public void GrappleAtALightBodyPullsItToTheHero()
    {
        PersonController player = OnFootAt(new Vector3(11, 0, 0), 90);
        Rigidbody crate = PlayerHost.Find("Crate").GetComponent<Rigidbody>();
        PlayerHost.Run("button Grapple");
        Game.Wait(0.3f);
        // Within 0.3 s the hook has chosen Drag for this target.
        Assert.Equal(GrappleMovement.Drag, player.GetComponent<GrapplingHook>().grappleMovementType);
        Game.Wait(2.3f);
        Vector3 apart = crate.transform.position - player.transform.position;
        // After the pull the crate must end 0.8 to 2 units from the hero on the ground plane, with
        // its x velocity near zero, so it has stopped at him and not flown past.
        Assert.InRange(new Vector2(apart.x, apart.z).magnitude, 0.8f, 2f);
        Assert.Equal(0, crate.velocity.x, 1);
    }

    [Fact]
    public void GrappleAtAWallFliesTheHeroThereToClimbOntoItsTopAndDownAgain()
    {
        PersonController player = OnFootAt(new Vector3(0, 0, 40), 0);
        ClimbingMechanics climbing = player.GetComponent<ClimbingMechanics>();
        PlayerHost.Run("button Grapple");
        Game.Wait(1);
        Assert.True(climbing.IsClimbing);
        // From z = 40, one second after the grapple the hero is climbing, past z = 43 and raised
        // above the ground.
        Assert.True(player.transform.position.z > 43);
        Assert.True(player.transform.position.y > 0.5f);

        PlayerHost.Run("axis Vertical 1");
        Game.Wait(0.5f);
        PlayerHost.Run("axis Vertical 0");
        Assert.True(player.transform.position.z > 44.5f);
        Assert.True(player.transform.position.y > 1.9f);
        // Gravity stays off while he climbs and comes back once pulling down ends the climb.
        Assert.False(player.GetComponent<Rigidbody>().useGravity);

        PlayerHost.Run("axis Vertical -1");
        Game.Wait(0.2f);
        PlayerHost.Run("axis Vertical 0");
        Assert.False(climbing.IsClimbing);
        Assert.True(player.GetComponent<Rigidbody>().useGravity);
    }

    [Fact]
    public void WalkingOffTheWallsTopTheHeroFallsToTheGround()
    {
        PersonController player = OnFootAt(new Vector3(0, 0, 40), 0);
        PlayerHost.Run("button Grapple");
        Game.Wait(1);
        PlayerHost.Run("axis Vertical 1");
        Game.Wait(2);
        PlayerHost.Run("axis Vertical 0");
        Game.Wait(1);
        // Two seconds of climbing carry him over the top and past z = 46.5, where he drops back to
        // ground level within 0.1 and the ground check reports him grounded.
        Assert.True(player.transform.position.z > 46.5f);
        Assert.InRange(player.transform.position.y, -0.1f, 0.1f);
        Assert.True(player.GetComponent<GroundCheck>().isGrounded);
    }
}
