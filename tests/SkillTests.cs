/*
 * Checks each skill after player.AddSkill. The camera and player are built once per test in the
 * constructor. Tests drive the game through Input clicks, key presses, held axes and the mouse
 * position, then check cast timing, cooldowns, health, pushes and feedback logs. Several tests
 * also check that the player is held in place while a skill casts.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SkillTests : Play
{
    readonly Player player;

    public SkillTests()
    {
        Scene.Camera();
        player = Scene.Player();
    }

    [Fact]
    public void A_cast_lands_after_its_cast_time_and_the_next_waits_for_the_cooldown_from_the_effect()
    {
        player.AddSkill(Scene.Gun());
        Host.Step();
        var gun = player.ShootSkill;
        var dial = player.ShootCD.GetComponent<Image>();
        int effects = 0;
        gun.EffectApplied += _ => effects++;

        Input.Click(0);
        Host.Run(.08f);
        // At 0.08 s the cast feedback has played but no effect has landed.
        Assert.Equal(0, effects);
        Assert.Contains("Gun cast played", log.ToString());
        Host.Run(.04f);
        Assert.Equal(1, effects);
        // By 0.12 s the effect has landed, and the cast feedback stops before the shot plays.
        Assert.Contains("Gun cast stopped\nGun shot played", log.ToString().Replace("\r", ""));
        Host.Run(.24f);
        // 0.24 s after the effect the dial is about half full. That fits a cooldown near 0.48 s
        // counted from the effect, not from the click.
        Assert.InRange(dial.fillAmount, .45f, .55f);
        Input.Click(0);
        Host.Run(.3f);
        // The click made during the cooldown was dropped, not queued. The dial reads 0 once the
        // cooldown is over.
        Assert.Equal((1, 0f), (effects, dial.fillAmount));
        Input.Click(0);
        Host.Run(.2f);
        Assert.Equal(2, effects);
    }

    [Fact]
    public void A_cast_is_refused_in_the_frame_its_cooldown_ends()
    {
        player.AddSkill(Scene.Spin());
        Host.Step(1);
        player.CleaveSkill.ApplyEffect();
        Host.Step(2);
        // In the frame where the cooldown ends the cast is still refused; it is accepted one frame
        // later.
        Assert.False(player.CleaveSkill.TryCast());
        Host.Step();
        Assert.True(player.CleaveSkill.TryCast());
    }

    [Fact]
    public void The_gun_shoots_toward_the_mouse_and_hits_an_enemy_but_not_its_own_team()
    {
        player.AddSkill(Scene.Gun());
        var ally = Tree(0, 2);
        var enemy = Enemy(0, 4);
        Input.mousePosition = new Vector3(0, 4, 0);
        Host.Step();
        Input.Click(0);
        Host.Run(1);
        // The tree at (0, 2) sits between the player and the enemy but keeps its 50, because the
        // bullet skips the player's team.
        Assert.Equal(50, ally.Current);
        // The enemy, which has 20, loses 10 to 15.
        Assert.InRange(enemy.Current, 5, 10);
        Assert.Contains("Bullet hit played", log.ToString());
    }

    [Fact]
    public void The_swing_hits_and_pushes_an_enemy_in_front_and_not_one_behind()
    {
        player.AddSkill(Scene.Swing());
        var front = Enemy(1.5f, 0);
        var behind = Enemy(-1.5f, 0);
        Input.mousePosition = new Vector3(5, 0, 0);
        // No click is given, so the swing casts without input.
        Host.Run(.32f);
        Assert.InRange(front.Current, 10, 15);
        // The enemy in front loses 5 to 10 and is pushed from 1.5 to 2.3.
        Assert.Equal(2.3f, front.transform.position.x, 2);
        Assert.Equal((20, -1.5f), (behind.Current, behind.transform.position.x));
    }

    [Fact]
    public void The_spin_hits_and_pushes_every_enemy_around_and_holds_the_player_while_casting()
    {
        player.AddSkill(Scene.Spin());
        var right = Enemy(2, 0);
        var left = Enemy(-2, 0);
        // Raising the range end to 100 gives both enemies a larger pool, so the hit can be
        // measured.
        right.Range.End = left.Range.End = 100;
        Host.Step();
        Input.SetAxisRaw("Vertical", 1);
        Input.Click(1);
        Host.Run(.28f);
        // The axis is held, but the player stays at y = 0 through the cast.
        Assert.Equal(0, player.transform.position.y);
        Host.Run(.1f);
        Assert.InRange(right.Current, 80, 90);
        Assert.InRange(left.Current, 80, 90);
        // Both enemies lose 10 to 20 and are pushed outward on opposite sides.
        Assert.True(right.transform.position.x > 2 && left.transform.position.x < -2);
        Assert.True(player.transform.position.y > 0);
    }

    [Fact]
    public void The_bindweed_follows_the_mouse_then_roots_and_poisons_enemies_and_heals_its_own_team()
    {
        var health = player.GetComponent<Health>();
        player.AddSkill(Scene.PoisonBindweed());
        var enemy = Enemy(3, 0, 2);
        Host.Step();
        // This takes the player to 80 so that the healing can show.
        health.TakeDamage(20);
        Input.mousePosition = new Vector3(1.5f, 0, 0);
        Input.Press(KeyCode.Q);
        Host.Run(.52f);
        var rooted = enemy.transform.position;
        Host.Run(.5f);
        Assert.Equal(rooted, enemy.transform.position);
        // The enemy walking in from x = 3 is held still. Over the same time it fell from 20 to 11
        // while the player rose from 80 to 89, nine each way.
        Assert.Equal((11, 89), (enemy.Current, health.Current));
        Host.Run(.5f);
        // The root has worn off and the enemy walks again.
        Assert.NotEqual(rooted, enemy.transform.position);
    }

    [Fact]
    public void The_laser_casts_by_itself_hits_enemies_on_its_line_and_holds_the_player_while_casting()
    {
        player.AddSkill(Scene.Laser());
        var onLine = Enemy(2, 0);
        var offLine = Enemy(0, 2);
        Input.SetAxisRaw("Vertical", 1);
        Host.Run(.28f);
        // No input is given. At 0.28 s the laser has not hit yet and the held axis has not moved
        // the player.
        Assert.Equal((20, 0f), (onLine.Current, player.transform.position.y));
        Host.Run(.04f);
        Assert.InRange(onLine.Current, 12, 15);
        // The enemy at (0, 2) is off the laser's line and keeps all 20.
        Assert.Equal(20, offLine.Current);
        Host.Run(.1f);
        Assert.True(player.transform.position.y > 0);
    }

    [Fact]
    public void Summoned_treants_ring_the_mouse_on_the_players_team_fight_and_die_after_their_time()
    {
        player.AddSkill(Scene.SummonTreants());
        player.GetComponent<AttributeController>().AddAttributeValue(AttributeType.TreantHP, new AttributeModifiers(10, 0));
        var enemy = Enemy(8, 11);
        enemy.Range.End = 1000;
        Input.mousePosition = new Vector3(8, 9, 0);
        Host.Step();
        Input.Press(KeyCode.E);
        Host.Run(.24f);
        var treants = Object.FindObjectsOfType<Enemy>().Select(e => e.GetComponent<Health>()).Where(h => h != enemy).ToArray();
        Assert.Equal(3, treants.Length);
        foreach (var treant in treants)
        {
            Assert.Equal(1, Vector3.Distance(treant.transform.position, new Vector3(8, 9, 0)), 1);
            // The flat 10 on TreantHP makes each treant 30 of 30. Each treant lands about one unit
            // from the mouse and is on team 1.
            Assert.Equal((1, 30, 30f), (treant.team, treant.Current, treant.Maximum));
        }
        Host.Run(1);
        // With a health pool of 1000, the enemy survives the treants' attacks long enough for the
        // hits to be measured.
        Assert.True(enemy.Current < 1000);
        // Removing the enemy leaves the treants nothing to fight, so only their time limit can
        // remove them.
        Object.Destroy(enemy.gameObject);
        Host.Run(8.9f);
        Assert.Equal(3, Object.FindObjectsOfType<Enemy>().Length);
        Host.Run(.1f);
        // The treants last until between 10.14 s and 10.24 s after the key press.
        Assert.Empty(Object.FindObjectsOfType<Enemy>());
    }

    [Fact]
    public void Flat_and_percent_modifiers_change_a_skills_value()
    {
        player.AddSkill(Scene.Spin());
        player.GetComponent<AttributeController>().AddAttributeValue(AttributeType.Meleee_Damage, new AttributeModifiers(10, 100));
        var enemy = Enemy(2, 0);
        enemy.Range.End = 100;
        Host.Step();
        Input.Click(1);
        Host.Run(.4f);
        // A flat 10 and 100 percent together raise the damage from the 10 to 20 of the plain spin
        // test to 40 to 60.
        Assert.InRange(enemy.Current, 40, 60);
    }
}
