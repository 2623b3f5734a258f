/*
 * Skill-tree node button. On click it adds its skill prefab to the first Player found, disables
 * itself so the node can't be picked twice, then raises Clicked.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DORDAVIO
{
    internal class SkillNodeButton : MonoBehaviour
    {
        public event System.Action Clicked;

        public SkillBase NodeSkillPrefab;

        private void Start()
        {
            GetComponent<Button>().onClick.AddListener(ClickedHandler);
        }

        private void ClickedHandler()
        {
            FindObjectOfType<Player>().AddSkill(NodeSkillPrefab);

            GetComponent<Button>().interactable = false;

            Clicked?.Invoke();
        }
    }
}
