/*
 * Each frame moves its object to the mouse's world point, with z set to 0.
 */
using UnityEngine;

namespace AA
{
    public class MoveToMouse : MonoBehaviour
    {
        private void Update()
        {
            var mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            mousePos.z = 0;
            transform.position = mousePos;
        }
    }
}
