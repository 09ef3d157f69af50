/*
 * Destroys a GameObject, doing nothing when it is null or already destroyed.
 */
using UnityEngine;

public static class Utils
{
    public static void DestroyGameObject(GameObject go)
    {
        if (go != null)
        {
            Object.Destroy(go);
        }
    }
}
