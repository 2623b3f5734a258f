/*
 * Draws a line between two points of a skill tree and colors it active only when the node it
 * belongs to and the node at the other end are both active. Awake finds the owning node and an
 * optional border renderer. Start reads the endpoint transforms and takes the node at an end that
 * is not the owning node as the father. It also places both renderers and starts inactive.
 * Activate and deactivate events from both nodes then drive the color.
 */
using UnityEngine;

public class NodeLinkController : MonoBehaviour
{
    //lines
    [SerializeField]
    private LineRenderer line = null;
    [SerializeField]
    private Color colorActive;
    [SerializeField]
    private Color colorInactive;

    [SerializeField]
    private Transform startPoint = null;
    [SerializeField]
    private Transform endPoint = null;

    private SkilltreeNodeController childNodeController;
    private SkilltreeNodeController fatherNodeController;

    void Awake()
    {
        childNodeController = gameObject.GetComponentPlugged<SkilltreeNodeController>();
        childNodeController.OnActivate += ActivateLine;
        childNodeController.OnDeactivate += DeactivateLine;
        // The search includes this object, so lines[1] is the second renderer found; with only
        // one, border stays null and only the main line is moved.
        var lines = GetComponentsInChildren<LineRenderer>();

        if (lines != null && lines.Length > 1)
        {
            border = lines[1];
        }
    }

    public void Start()
    {
        if (startPoint)
        {
            TryFather(startPoint);
            SetStartPoint(startPoint.position);
        }

        if (endPoint)
        {
            TryFather(endPoint);
            SetEndPoint(endPoint.position);
        }

        // The line starts inactive whatever the node states, until an activate event arrives.
        DeactivateLine();
    }

    private void SetLineColor(Color _color)
    {
        line.startColor = _color;
        line.endColor = _color;
    }

    public void ActivateLine()
    {
        // Each activate event recolors only if every known node reports active; a missing father
        // or child does not block it.
        if (fatherNodeController != null && !fatherNodeController.IsNodeActive())
        {
            return;
        }

        if (childNodeController != null && !childNodeController.IsNodeActive())
        {
            return;
        }

        SetLineColor(colorActive);
    }

    private LineRenderer border;
    public void DeactivateLine()
    {
        // Deactivation always recolors to inactive, so one inactive end is enough.
        SetLineColor(colorInactive);
    }

    public void SetStartPoint(Vector3 _point)
    {
        // Index 0 is the start and 1 the end; the border follows the positions but never receives
        // the colors.
        line.SetPosition(0, _point);
        border?.SetPosition(0, _point);
    }

    public void SetEndPoint(Vector3 _point)
    {
        line.SetPosition(1, _point);
        border?.SetPosition(1, _point);
    }

    /// <summary>
    /// An endpoint whose node is the child is skipped. The end point overwrites any father found
    /// at the start point. A missing node throws when subscribing.
    /// </summary>
    private void TryFather(Transform point)
    {
        var foundNode = point.gameObject.GetComponentPlugged<SkilltreeNodeController>();

        if (foundNode == childNodeController)
        {
            return;
        }

        fatherNodeController = foundNode;
        fatherNodeController.OnActivate += ActivateLine;
        fatherNodeController.OnDeactivate += DeactivateLine;
    }
}
