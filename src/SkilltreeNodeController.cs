/*
 * A skill-tree node. Activating it plants a tree object, spawns its skill prefab under the manager
 * and adds its attribute statuses. Deactivating it removes the skill, subtracts the statuses and
 * greys the tree. Nodes without parents activate themselves at Start, and the others register as
 * children of their parents. Changes cascade to children, and losing the tree deactivates the
 * node.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class SkilltreeNodeController : MonoBehaviour {
    [SerializeField] bool isMajor;
    [SerializeField] Health treePrefab;
    [SerializeField] GameObject skill;
    [SerializeField] List<SkilltreeNodeController> parents = new List<SkilltreeNodeController>();
    [SerializeField] List<AttKeyValue> statuses = new List<AttKeyValue>();

    /// <summary>
    /// Filled by child nodes in their own Start, so this list is complete only after every node has
    /// started.
    /// </summary>
    List<SkilltreeNodeController> children = new List<SkilltreeNodeController>();
    public Action OnActivate;
    public Action OnDeactivate;
    public Action OnChangedState;
    bool isActive;
    GameObject skillRef;
    Health treeRef;
    SkilltreeManager skilltreeManager;
    AttributeController attributeController;
    SkilltreeTooltip tooltip;

    void Start() {
        skilltreeManager = SkilltreeManager.Instance;
        attributeController = skilltreeManager.GetComponent<AttributeController>();
        if(parents.IsEmpty()) {
            Activate();
            return;
        }
        SetUpParents();
    }
    public bool IsNodeActive() => isActive;
    public bool IsTreeActive() => treeRef;

    public bool IsBuyable()
    {
        foreach (var item in parents)
        {
            if(item.isActive) {
                return true;
            }
                
        }
        if(parents.IsEmpty())
            return true;

        return false;
    }
    public List<AttKeyValue> GetStatuses() => statuses;

    private void SetUpParents() {
        foreach (var item in parents)
        {
            item.children.Add(this);
        }
    }

    [ContextMenu(nameof(TryActivate))]
    public bool TryActivate()
    {
        if(isActive) return false; 
        if(!IsBuyable()) return false;
        Activate();
        return true;
    }
    
    [ContextMenu(nameof(Activate))]
    void Activate() {
        if(isActive)
            return;

        isActive = true;
        SetUpTree();
        OnActivate?.Invoke();
        OnChangedState?.Invoke();

        foreach (var item in children)
        {
            item.ParentActive();
        }
        if(!skilltreeManager)
            return;
        if(skill)
            skillRef = Instantiate(skill, skilltreeManager.transform);

        if(!attributeController)
            return;
        foreach (var status in statuses)
        {
            // Deactivate subtracts the same status value to reverse this.
            attributeController.AddAttributeValue(status.Key, new AttributeModifiers(0, 0) + status.Value);    
        }
        if(treeRef)
            treeRef.GetComponentInChildren<SpriteRenderer>().color = Color.white;       
    }

    /// <summary>
    /// Reactivates only if its tree still stands, meaning the node was bought before. An unbought
    /// child just refreshes, because it may now be buyable.
    /// </summary>
    void ParentActive()
    {
        OnChangedState?.Invoke();
        if(!treeRef)
            return;
        Activate();
        OnChangedState?.Invoke();
    }

    /// <summary>
    /// Clears treeRef before Deactivate, so the grey tint is skipped and a later activation plants
    /// a new tree.
    /// </summary>
    public void TreeDestroyed(Health treeHealth) 
    {
        treeRef = null;
        Deactivate();
    }

    /// <summary>
    /// Deactivates only when no parent is still active, so a node with several parents survives
    /// while any one of them remains active.
    /// </summary>
    void ParentDeath()
    {
        OnChangedState?.Invoke();
        foreach (var item in parents)
        {
            if(item.isActive)
                return;
        }
        Deactivate();
    }
    
    [ContextMenu(nameof(Deactivate))]
    void Deactivate() {
        if(!isActive)
            return;
        isActive = false;
        OnDeactivate?.Invoke();
        OnChangedState?.Invoke();
        foreach (var item in children)
        {
            item.ParentDeath();
        }
        if(!skilltreeManager)
            return;

        if(skillRef)
            Destroy(skillRef);

        if(!attributeController)
            return;

        foreach (var status in statuses)
        {
            attributeController.AddAttributeValue(status.Key, new AttributeModifiers(0, 0) - status.Value);    
        }
        if(treeRef)
            treeRef.GetComponentInChildren<SpriteRenderer>().color = Color.gray;   
    }

    /// <summary>
    /// Reuses a standing tree, so reactivation never plants a duplicate.
    /// </summary>
    void SetUpTree() {
        if(treeRef) 
            return;
        treeRef = Instantiate(treePrefab, transform.position, Quaternion.identity);
        treeRef.Died += TreeDestroyed;
        OnChangedState?.Invoke();
    }

    public void SetTooltip(SkilltreeTooltip newTooltip)
    {
        tooltip = newTooltip;
    }
    public void ShowTooltip()
    {
        tooltip?.Show();
    }

    public void HideTooltip()
    {
        tooltip?.Hide();
    }

    /// <summary>
    /// Precedence is active node, then a standing tree on an inactive node, then buyable, and
    /// otherwise denied.
    /// </summary>
    public string GetTooltipState()
    {
        string tooltipState = "";
        if(IsNodeActive())
        {
            tooltipState = "ACT";
        }
        else if (IsTreeActive())
        {
            tooltipState = "DEA";
        }
        else if (IsBuyable())
        {
            tooltipState = "BUY";
        }
        else
        {
            tooltipState = "DEN";
        }

        return tooltipState;
    }
}
