/*
 * Radial cooldown indicator: it drains the image fill from 1 to 0 over the given seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MoreMountains.Tools;
using UnityEngine.UI;

public class UISkillCooldown : MonoBehaviour
{
    [SerializeField] Image radial;

    public void CooldownAnimation(float _cooldown)
    {
        StartCoroutine(nameof(CooldownReseter), _cooldown);
    }
    
    IEnumerator CooldownReseter(float _seconds)
    {
        var finalTime = Time.time + _seconds;
        var startTime = Time.time;
        radial.fillAmount = 1;
        // The fill falls linearly each frame, so halfway through a 4-second cooldown it reads 0.5.
        while(finalTime >= Time.time)
        {
            radial.fillAmount = 1-(Time.time - startTime)/_seconds; 
            yield return null;
        }
        radial.fillAmount = 0;
    }

}
