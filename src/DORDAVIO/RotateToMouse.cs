/*
 * Each frame turns the object's right axis toward the mouse's world position on the z = 0 plane.
 */
using UnityEngine;

namespace DORDAVIO
{
    public class RotateToMouse : MonoBehaviour
    {
        private void Update()
        {
            var mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            mousePos.z = 0;
            transform.right = (mousePos - transform.position).normalized;
        }
    }
}
