/*
 * Checks the player's Health and MovementController in a fresh scene. Health checks cover its
 * events, its bar and feedback log lines, and clamping at a floor above zero. Movement checks
 * cover the input axes, locks and pushes. Each test builds the player with Scene.Player, advances
 * time with Host.Step or Host.Run, and then reads health values, positions or the captured log.
 */
using UnityEngine;
using Xunit;

public class BodyTests : Play
{
    [Fact]
    public void Damage_heal_and_death_raise_their_events_and_the_bar_and_feedbacks_follow()
    {
        var health = Scene.Player().GetComponent<Health>();
        Host.Step();
        int taken = 0, healed = 0, died = 0;
        health.DamageTaken += (_, amount) => taken = amount;
        health.Healed += (_, amount) => healed = amount;
        health.Died += _ => died++;

        health.TakeDamage(30);
        health.Heal(10);
        // The handlers keep only the last amount they were given. Starting from 100, 30 damage
        // leaves 70 and 10 healing brings it to 80, which matches the two bar lines checked below.
        Assert.Equal((80, 30, 10), (health.Current, taken, healed));
        health.TakeDamage(500);
        // Health stops at 0 rather than going negative, but DamageTaken still reports the full 500
        // asked for, not the 80 actually lost, and Died fires once.
        Assert.Equal((0, 500, 1), (health.Current, taken, died));
        Assert.Contains("Player bar 70/100", log.ToString());
        Assert.Contains("Player bar 80/100", log.ToString());
        // The feedback is logged at the origin with the damage amount as its intensity.
        Assert.Contains("Player hurt played at (0, 0, 0) x30", log.ToString());
        Assert.Contains("Player healed played at (0, 0, 0) x10", log.ToString());
        Assert.Contains("Player died played", log.ToString());
    }

    [Fact]
    public void Zero_damage_raises_nothing_and_a_minimum_above_zero_never_dies()
    {
        var health = Scene.Player().GetComponent<Health>();
        // The range spans 10 to 100, so 10 is the floor that health cannot go below.
        health.Range = new IntRange(100, 10);
        Host.Step();
        int events = 0;
        health.DamageTaken += (_, _) => events++;
        health.Died += _ => events++;

        health.TakeDamage(0);
        Assert.Equal(0, events);
        health.TakeDamage(500);
        // Zero damage raised no event. The 500 damage then stops at the floor of 10, which raises
        // DamageTaken once and never raises Died.
        Assert.Equal((10, 1), (health.Current, events));
    }

    [Fact]
    public void The_axes_move_and_turn_the_player_and_a_lock_or_push_holds_it()
    {
        var player = Scene.Player();
        var graphic = player.transform.GetComponentsInChildren<Transform>()[1];
        var movement = player.GetComponent<MovementController>();
        Input.SetAxisRaw("Horizontal", -1);
        // Holding the axis at -1 for one second moves the player to x = -2, about 2 units per
        // second. The graphic is the first child transform, after the root itself, and it turns to
        // face left.
        Host.Run(1);
        Assert.Equal(-2, player.transform.position.x, 2);
        Assert.True(graphic.right.x < -.99f);

        movement.LockMovement();
        Host.Run(.5f);
        // The axis is still held, yet the lock keeps the player in place for the whole half
        // second.
        Assert.Equal(-2, player.transform.position.x, 2);
        movement.UnlockMovement();
        movement.PushOverDuration(new Vector3(5, 0, 0), .2f);
        Host.Run(.2f);
        // During the push the held axis adds nothing. The position fits the vector as a velocity:
        // -2 + 5 × 0.2 = -1.
        Assert.Equal(-1, player.transform.position.x, 2);
        Host.Run(.5f);
        // Once the push ends, axis control resumes: -1 − 2 × 0.5 = -2.
        Assert.Equal(-2, player.transform.position.x, 2);
    }

    [Fact]
    public void A_new_push_restarts_the_hold_of_the_one_before()
    {
        var player = Scene.Player();
        var movement = player.GetComponent<MovementController>();
        Input.SetAxisRaw("Horizontal", 1);
        Host.Step();
        // A zero push moves nothing; it only holds the player for 0.2 s.
        movement.PushOverDuration(Vector3.zero, .2f);
        Host.Run(.1f);
        var held = player.transform.position.x;
        movement.PushOverDuration(Vector3.zero, .2f);
        Host.Run(.16f);
        // At 0.26 s after the first push, that push alone would have ended. The player is still
        // held, so the second push, started at 0.1 s, restarted the hold.
        Assert.Equal(held, player.transform.position.x);
        Host.Run(.1f);
        // The second push's 0.2 s has now passed, so the held axis moves the player right again.
        Assert.True(player.transform.position.x > held);
    }
}
