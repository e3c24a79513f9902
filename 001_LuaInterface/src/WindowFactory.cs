/*
 * Stores the last awakened instance for GetInstance, which returns null before any Awake runs.
 */
using UnityEngine;

class WindowFactory : MonoBehaviour
{
    public GameObject HeroSelectWindows;
    static WindowFactory instance = null;
    public static WindowFactory GetInstance()
    {
        return instance;
    }
    void Awake()
    {
        instance = this;
    }
}
