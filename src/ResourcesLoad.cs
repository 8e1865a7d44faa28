/*
 * Passes straight through to Resources.Load; a missing asset yields null.
 */
using UnityEngine;

public static class ResourcesLoad
{
    public static T Load<T>(string path) where T : Object
    {
        return Resources.Load<T>(path);
    }
}
