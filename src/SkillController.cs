/*
 * Each frame, tries autocast skills in list order and stops at the first that succeeds, so at most
 * one autocast starts per frame.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SkillController : MonoBehaviour
{
    
    public List<SkillBase> ActiveSkills {get; } = new List<SkillBase>();
    public void Update()
    {
        var autocastSkills = ActiveSkills.Where(x => x.IsAutoCast);
        foreach (var skill in autocastSkills)
        {
            if(skill.TryCast()) return;
        }
    }

    public void Cast(SkillBase skill)
    {
        skill?.TryCast();
    }

    
}
