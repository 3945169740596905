using System;
using System.IO;
using UnityEngine;

[Serializable]
public class Surface
{
    public string name;
    public SurfaceType surfaceType;
    /// <summary>
    /// Full path of the surface's PNG picture.
    /// </summary>
    public string texturePath;

    public Sprite LoadTextureSprite(Texture2D texture)
    {
        if (texture == null)
        {
            // LoadImage resizes the texture to the picture, so the starting size does not matter.
            texture = new Texture2D(2, 2);
        }

        texture.LoadImage(File.ReadAllBytes(texturePath));
        return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
    }
}
