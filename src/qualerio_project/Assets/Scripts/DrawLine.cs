/*
 * Switches this component on and off through its enabled flag.
 */
using UnityEngine;

public class DrawLine : MonoBehaviour
{
    public void EnableDraw()
    {
        enabled = true;
    }

    public void DisableDraw()
    {
        enabled = false;
    }
}
