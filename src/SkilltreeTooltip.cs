/*
 * Tooltip for a skill-tree node. On Awake it registers with the node, shows the node object's name
 * as the title and lists its status modifiers. Show and Hide toggle only the panel object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SkilltreeTooltip : MonoBehaviour
{
    [SerializeField] TMP_Text title;
    [SerializeField] TMP_Text description;
    [SerializeField] Image panel;
    [SerializeField] Color activatedColor;
    [SerializeField] Color deactivatedColor;
    [SerializeField] Color buyableColor;
    [SerializeField] Color deniedColor;

    SkilltreeNodeController skilltreeNodeController;
    void Awake()
    {
        skilltreeNodeController = gameObject.GetComponentPlugged<SkilltreeNodeController>();
        skilltreeNodeController.SetTooltip(this);
        title.text = skilltreeNodeController.name;
        WriteStatuses();
    }

    void WriteStatuses()
    {
        List<AttKeyValue> statuses = skilltreeNodeController.GetStatuses();
        var statusToPrint = "";
        // Each status adds a flat part and a percent part, skipping any part that is zero. Parts
        // are joined with no separator, so for key K, Flat 5 and Mult 10 give "K: 5K: 10%".
        foreach (var status in statuses)
        {
            if(status.Value.Flat != 0)
                statusToPrint += string.Format("{0}: {1}", status.Key, status.Value.Flat);
            if(status.Value.Mult != 0)
                statusToPrint += string.Format("{0}: {1}%", status.Key, status.Value.Mult);
        }
        description.text = statusToPrint;
    }

    public void Show()
    {
        panel.gameObject.SetActive(true);
    }

    public void Hide()
    {
        panel.gameObject.SetActive(false);
    }
}
