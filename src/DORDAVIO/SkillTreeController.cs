/*
 * Shows the skill-tree panel on request. When any child node button is clicked, it hides the panel
 * and raises SkillSelected. Nodes are hooked once in Start, inactive ones included.
 */
using System;
using UnityEngine;

namespace DORDAVIO
{
    internal class SkillTreeController : MonoBehaviour
    {
        public event Action SkillSelected;

        public GameObject SkillTreePanel;

        private void Start()
        {
            foreach (var skillNode in GetComponentsInChildren<SkillNodeButton>(true))
            {
                skillNode.Clicked += NodeClickedHandler;
            }
        }

        public void Show()
        {
            SkillTreePanel.SetActive(true);
        }

        private void NodeClickedHandler()
        {
            SkillTreePanel.SetActive(false);
            SkillSelected?.Invoke();
        }
    }
}
