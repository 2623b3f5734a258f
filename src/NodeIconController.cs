/*
 * Switches a sprite renderer between active and inactive sprite and color when a skill tree node
 * fires activate and deactivate events. Awake finds the node on this object, a parent or a child,
 * and the renderer on this object. OnEnable and OnDisable then add and remove the handlers, so the
 * node must be found before the first enable.
 */
using UnityEngine;

public class NodeIconController : MonoBehaviour
{
    //icon
    private SpriteRenderer icon;
    [SerializeField]
    private Color colorActive;
    [SerializeField]
    private Color colorInactive;

    [SerializeField]
    private Sprite spriteActive;
    [SerializeField]
    private Sprite spriteInactive;

    private SkilltreeNodeController skilltreeNodeController;

    void Awake()
    {
        skilltreeNodeController = gameObject.GetComponentPlugged<SkilltreeNodeController>();
        icon = GetComponent<SpriteRenderer>();
    }

    private void OnEnable()
    {
        skilltreeNodeController.OnActivate += ActivateIcon;
        skilltreeNodeController.OnDeactivate += DeactivateIcon;
    }

    private void OnDisable()
    {
        skilltreeNodeController.OnActivate -= ActivateIcon;
        skilltreeNodeController.OnDeactivate -= DeactivateIcon;
    }

    public void ActivateIcon()
    {
        // Without a renderer on this object, both handlers do nothing.
        if (!icon)
        {
            return;
        }

        // An unset sprite keeps the current one while the color still changes.
        if (spriteActive)
        {
            icon.sprite = spriteActive;
        }

        icon.color = colorActive;
    }

    public void DeactivateIcon()
    {
        if (!icon)
        {
            return;
        }

        if (spriteInactive)
        {
            icon.sprite = spriteInactive;
        }

        icon.color = colorInactive;
    }
}
