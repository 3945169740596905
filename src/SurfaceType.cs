/// <summary>
/// Three deformation kinds, assigned to Dent, Stretch and Ripple by Scenes.
/// </summary>
public enum SurfaceType
{
    Extrusion,
    Retraction,
    Ripple
}
