using UnityEngine;

public class SurfacePlacer : MonoBehaviour
{
    public Surface _surface;

    private SurfaceManager surfaceManager;
    private SlimeDeformer slimeDeformer;

    private void OnEnable()
    {
        SurfacePicker.OnStandardMaterialPicked += PlaceStandardSurface;
        SurfacePicker.OnCustomMaterialPicked += PlaceCustomSurface;
        ColorManager.OnColorLoaded += SetColor;
    }

    private void OnDisable()
    {
        SurfacePicker.OnStandardMaterialPicked -= PlaceStandardSurface;
        SurfacePicker.OnCustomMaterialPicked -= PlaceCustomSurface;
        ColorManager.OnColorLoaded -= SetColor;
    }

    private void Start()
    {
        surfaceManager = FindObjectOfType<SurfaceManager>();
        slimeDeformer = GetComponent<SlimeDeformer>();

        PlaceSurface(GetSurface(PlayerPrefs.GetInt("skin")));
    }

    /// <summary>
    /// Indices from 100 up are saved slimes: 100 is customSurfaces[0].
    /// </summary>
    private Surface GetSurface(int index)
    {
        return index < 100 ? surfaceManager.surfaces[index] : surfaceManager.customSurfaces[index - 100];
    }

    private void PlaceStandardSurface(int index)
    {
        PlaceSurface(GetSurface(index));
        PlayerPrefs.SetInt("skin", index);
    }

    /// <summary>
    /// The blender's base surface; it is not saved as the skin.
    /// </summary>
    private void PlaceCustomSurface(int index)
    {
        PlaceSurface(surfaceManager.surfaces[index]);
    }

    private void PlaceSurface(Surface surface)
    {
        _surface = surface;
        slimeDeformer.surfaceType = surface.surfaceType;
    }

    /// <summary>
    /// ColorManager may raise its event before Start runs, so the renderer is fetched here.
    /// </summary>
    private void SetColor(Color color)
    {
        GetComponent<Renderer>().material.color = color;
    }
}
