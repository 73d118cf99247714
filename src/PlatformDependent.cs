/*
 * Shows or hides configured objects at startup according to platform. The Windows player and
 * editor use each entry's Windows flag, the WebGL player uses its WebGL flag, and every other
 * platform uses Default.
 */
using UnityEngine;

public class PlatformDependent : MonoBehaviour
{
    public GameObjectPlatformDepency[] Depencies;


    private void Start()
    {
        foreach (GameObjectPlatformDepency d in Depencies)
        {
            if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
            {
                d.gameObject.SetActive(d.Windows);
            }
            else if (Application.platform == RuntimePlatform.WebGLPlayer)
            {
                d.gameObject.SetActive(d.WebGL);
            }
            else
            {
                d.gameObject.SetActive(d.Default);
            }
        }
    }
}

/// <summary>
/// Serializable so entries can be edited in the inspector. All three flags start true, so an entry
/// hides its object only where a flag is cleared.
/// </summary>
[System.Serializable]
public class GameObjectPlatformDepency
{
    public GameObject gameObject;
    public bool Windows = true;
    public bool WebGL = true;
    public bool Default = true;
}
