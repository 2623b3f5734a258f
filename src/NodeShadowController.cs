/*
 * Shows one of four shadow objects to match a skill-tree node's state code. It refreshes whenever
 * the node raises OnChangedState, and once a frame after Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NodeShadowController : MonoBehaviour
{
	[SerializeField]
	List<GameObject> shadows;
	[SerializeField]
	private SkilltreeNodeController controller;
	[SerializeField]
	private string nodeState;

	public void Awake()
	{
		if (controller)
			controller.OnChangedState += UpdateShadow;
	}
	public void Start()
    {
		if (!controller)
			return;
        StartCoroutine(nameof(DelayToStartUpdating));
    }
    
	IEnumerator DelayToStartUpdating()
    {
		//Ensures that it's updated after the other start methods are called
		yield return null;
		UpdateShadow();
	}

	public void UpdateShadow()
	{
		if (!controller)
			return;

		// All shadows are hidden first so that only the matching one is shown. The list needs at
		// least four entries: indices 0 to 3 map ACT, DEA, BUY and DEN, and any other code falls
		// back to index 0.
		foreach (var shadow in shadows)
        {
			shadow.SetActive(false);
        }

		nodeState = controller.GetTooltipState();
		switch (nodeState)
		{
			case "ACT":
				shadows[0].SetActive(true);
				break;
			case "DEA":
				shadows[1].SetActive(true);
				break;
			case "BUY":
				shadows[2].SetActive(true);
				break;
			case "DEN":
				shadows[3].SetActive(true);
				break;
			default:
				shadows[0].SetActive(true);
				break;
		}
	}
}
