/*
 * Runs the scene end to end to check enemy targeting, wave spawning and the skill-pick loop. Wave
 * reads how many enemies are alive and the health they share. Clear kills every enemy and steps
 * one frame to end the wave. Time freezes while the skill panel is open, and a button click
 * resumes it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests : Play
{
    [Fact]
    public void An_enemy_goes_for_the_highest_priority_target_hits_it_in_range_and_is_removed_when_it_dies()
    {
        var player = Scene.Player().GetComponent<Health>();
        var tree = Tree(8, 0);
        var enemy = Enemy(3, 0, 2);
        Host.Run(4);
        // The enemy starts at x = 3, nearer the player at the origin, yet it heads for and hits
        // the tree at x = 8.
        Assert.Equal(tree, enemy.GetComponent<Enemy>().GetCurrentTarget());
        Assert.InRange(enemy.transform.position.x, 7, 9);
        Assert.InRange(tree.Current, 26, 42);
        Assert.Equal(100, player.Current);
        tree.ForceDeath();
        // The target switches to the player at once, with no frame stepped.
        Assert.Equal(player, enemy.GetComponent<Enemy>().GetCurrentTarget());
        enemy.TakeDamage(20);
        Host.Step();
        // Twenty damage kills the enemy. After one frame the destroyed object compares equal to
        // null, as destroyed Unity objects do.
        Assert.True(enemy == null);
    }

    [Fact]
    public void A_cleared_wave_freezes_time_and_opens_the_panel_and_a_pick_brings_the_next_larger_wave()
    {
        Scene.Camera();
        var player = Scene.Player();
        var panel = Scene.Game().SkillTreeController.SkillTreePanel;
        Host.Run(4);
        Assert.Empty(Object.FindObjectsOfType<Enemy>());
        Host.Run(.6f);
        // After 4.6 s the scene holds 2 enemies with 110 health each.
        Assert.Equal((2, 110), Wave());
        Clear();
        // Clearing the wave sets the time scale to 0 and shows the panel.
        Assert.Equal((0f, true), (Time.timeScale, panel.activeSelf));

        var gun = panel.GetComponentsInChildren<Button>().First(b => b.name == "Gun");
        gun.onClick.Invoke();
        Assert.Equal("Gun(Clone)", player.ShootSkill.name);
        // The pick disables its button, hides the panel and restores the time scale to 1.
        Assert.Equal((false, false, 1f), (gun.interactable, panel.activeSelf, Time.timeScale));
        Host.Run(6.6f);
        Assert.Equal((7, 80), Wave());
    }

    [Fact]
    public void Two_picks_come_after_the_first_two_waves_and_then_each_cleared_wave_brings_the_next()
    {
        Scene.Camera();
        Scene.Player();
        var panel = Scene.Game().SkillTreeController.SkillTreePanel;
        Host.Run(4.6f);
        foreach (var (skill, wave) in new[] { ("Spin", (7, 80)), ("Swing", (14, 50)) })
        {
            Clear();
            panel.GetComponentsInChildren<Button>().First(b => b.name == skill).onClick.Invoke();
            // The wait grows by half a second per enemy: 3.1 + 7 / 2 = 6.6 s for 7 enemies, and
            // 3.1 + 14 / 2 = 10.1 s for 14.
            Host.Run(3.1f + wave.Item1 / 2f);
            Assert.Equal(wave, Wave());
        }
        Clear();
        // A third cleared wave opens no panel and leaves time running.
        Assert.Equal((1f, false), (Time.timeScale, panel.activeSelf));
        Host.Run(11.6f);
        // 3.1 + 17 / 2 = 11.6 s brings the next wave of 17.
        Assert.Equal((17, 80), Wave());
    }

    /// <summary>How many enemies the wave has, and their health.</summary>
    static (int, int) Wave()
    {
        var wave = Object.FindObjectsOfType<Enemy>().Select(e => e.GetComponent<Health>()).ToArray();
        // Single throws unless every enemy has the same current health, so this also checks that
        // the wave is uniform. It throws on an empty wave too.
        return (wave.Length, wave.Select(h => h.Current).Distinct().Single());
    }

    static void Clear()
    {
        foreach (var enemy in Object.FindObjectsOfType<Enemy>()) enemy.GetComponent<Health>().ForceDeath();
        // The step lets the deaths take effect before the next check.
        Host.Step();
    }
}
