using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Persistent singleton that saves custom slimes as a JSON file and a PNG picture each, and loads
/// them back.
/// </summary>
public class SaveLoadJson : MonoBehaviour
{
    public static SaveLoadJson instance;

    private string SlimesFolder
    {
        get { return Path.Combine(Application.persistentDataPath, "Slimes"); }
    }

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(this.gameObject);
        }

        DontDestroyOnLoad(this.gameObject);
    }

    public void SaveJsonSurface(string name, Surface surface, RenderTexture renderTexture)
    {
        Directory.CreateDirectory(SlimesFolder);

        Surface newSurface = new Surface();
        newSurface.name = name;
        newSurface.surfaceType = surface.surfaceType;
        newSurface.texturePath = Path.Combine(SlimesFolder, name + ".png");

        RenderTexture.active = renderTexture;
        Texture2D texture = new Texture2D(renderTexture.width, renderTexture.height);
        texture.ReadPixels(new Rect(0, 0, renderTexture.width, renderTexture.height), 0, 0);
        texture.Apply();
        RenderTexture.active = null;

        File.WriteAllBytes(newSurface.texturePath, texture.EncodeToPNG());
        File.WriteAllText(Path.Combine(SlimesFolder, name + ".json"), JsonUtility.ToJson(newSurface));
        Debug.Log("Slime saved: " + name);
    }

    /// <summary>
    /// Ordered by file name, so a slime's place in the list, and its index from 100 up, stays the
    /// same between runs.
    /// </summary>
    public List<Surface> LoadJsonSurfaces()
    {
        List<Surface> surfaces = new List<Surface>();
        if (!Directory.Exists(SlimesFolder))
        {
            return surfaces;
        }

        IEnumerable<string> files = Directory.GetFiles(SlimesFolder, "*.json")
            .OrderBy(file => Path.GetFileName(file), StringComparer.Ordinal);
        foreach (string file in files)
        {
            surfaces.Add(JsonUtility.FromJson<Surface>(File.ReadAllText(file)));
        }

        return surfaces;
    }
}
