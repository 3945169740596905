using System.Collections.Generic;
using UnityEngine;

public class SurfaceManager : MonoBehaviour
{
    /// <summary>
    /// The standard surfaces, set in the scene.
    /// </summary>
    public Surface[] surfaces;
    public List<Surface> customSurfaces;

    private void Awake()
    {
        customSurfaces = SaveLoadJson.instance.LoadJsonSurfaces();
    }
}
