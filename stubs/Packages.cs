// Stand-ins for the packages that the game uses beside the engine: UnityEvents, Unity UI, the Input
// System, TextMeshPro and Feel (MoreMountains). Only the members that the game calls. Feel's effects
// player and health bar are renderers: they write what they would show to the log.
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (var call in listeners.ToArray()) call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
        public bool interactable = true;
    }

    public class Image : MonoBehaviour
    {
        public float fillAmount = 1;
    }
}

namespace UnityEngine.InputSystem
{
    /// <summary>The game imports this namespace and calls nothing in it.</summary>
    public static class InputSystem { }
}

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        public string text = "";
    }
}

namespace MoreMountains.Feedbacks
{
    public class MMF_Player : MonoBehaviour
    {
        public void PlayFeedbacks() => Debug.Log($"{name} played");
        public void PlayFeedbacks(Vector3 position, float feedbacksIntensity) => Debug.Log($"{name} played at {position} x{feedbacksIntensity}");
        public void StopFeedbacks() => Debug.Log($"{name} stopped");
    }
}

namespace MoreMountains.Tools
{
    public class MMHealthBar : MonoBehaviour
    {
        public void UpdateBar(float currentHealth, float minHealth, float maxHealth, bool show) => Debug.Log($"{name} {currentHealth}/{maxHealth}");
    }
}
