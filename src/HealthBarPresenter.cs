/*
 * Keeps a health bar in step with a Health component by redrawing it after each damage or heal
 * event, listening only while enabled.
 */
using MoreMountains.Tools;
using UnityEngine;

public class HealthBarPresenter : MonoBehaviour
{
    public Health Health;
    public MMHealthBar HealthBar;

    private void OnEnable()
    {
        Health.DamageTaken += HealthChangedHandler;
        Health.Healed += HealthChangedHandler;
    }

    private void OnDisable()
    {
        Health.DamageTaken -= HealthChangedHandler;
        Health.Healed -= HealthChangedHandler;
    }

    private void HealthChangedHandler(Health health, int _)
    {
        // The amount is ignored; the bar is rebuilt from the current value and range.
        HealthBar.UpdateBar(health.Current, health.Minimum, health.Maximum, true);
    }
}
