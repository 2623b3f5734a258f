/*
 * Singleton that, between StartBuyTime and EndBuyTime, polls every 0.1 seconds for the nearest
 * skill-tree node within plantRadius. It shows that node's tooltip while it stays selected, and
 * tries to activate it when this object's Player raises OnPressEnter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkilltreeManager : MonoBehaviour
{
    public static SkilltreeManager Instance;
    [SerializeField] float plantRadius = 1.5f;
    SkilltreeNodeController selectedNode;
    Coroutine lookingCoroutine;
    Player player;


    void Awake()
    {
        Instance = this; 
        player = GetComponent<Player>();
        player.OnPressEnter += Confirm;
    }

    void Start()
    {
        StartBuyTime();
    }


    [ContextMenu(nameof(StartBuyTime))]
    public void StartBuyTime()
    {
        // Stopping the old coroutine first keeps only one polling loop alive when buy time is
        // restarted.
        if(lookingCoroutine != null) StopCoroutine(lookingCoroutine);
        lookingCoroutine = StartCoroutine(LookForTrees());
    }

    [ContextMenu(nameof(EndBuyTime))]
    public void EndBuyTime()
    {
        if(lookingCoroutine != null) StopCoroutine(lookingCoroutine);
        if(selectedNode)selectedNode.HideTooltip();
        selectedNode = null;
    }

    IEnumerator LookForTrees()
    {
        while(true)
        {
            yield return new WaitForSeconds(0.1f);
            TargetSelectionHelper.TryGetClosestInRadius<SkilltreeNodeController>(transform.position, plantRadius, out var closestNode);
            // Tooltips are swapped only when the nearest node changes, so the current one is not
            // re-shown on every tick.
            if(selectedNode != closestNode)
            {
                if(selectedNode) selectedNode.HideTooltip();
                selectedNode = closestNode; 
                selectedNode?.ShowTooltip();           
            }
        }
    }

    /// <summary>
    /// Does nothing without a selection; TryActivate refuses nodes that are already active or have
    /// no active parent.
    /// </summary>
    private void Confirm()
    {
        if(!selectedNode) return;
        selectedNode.TryActivate();
    }
}
