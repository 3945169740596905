/*
 * The last blender step. It raises OnSaveSlime and wires the button so that a click saves the
 * slime under the typed name, together with the placed surface and the render texture, then loads
 * scene 0.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SaveCustomSlime : MonoBehaviour, IBlender
{
    public static event Action OnSaveSlime = delegate { };

    [SerializeField] private Button button;
    [SerializeField] private InputField inputField;
    [SerializeField] private SurfacePlacer surfacePlacer;
    [SerializeField] private RenderTexture renderTexture;
    [SerializeField] private SceneLoader sceneLoader;

    public void RunStep()
    {
        OnSaveSlime();

        button.onClick.AddListener(() =>
        {
            SaveSlime();
        });
    }

    private void SaveSlime()
    {
        // If the name is empty, a click does nothing and the scene stays.
        if (inputField.text != string.Empty)
        {
            SaveLoadJson.instance.SaveJsonSurface(inputField.text, surfacePlacer._surface, renderTexture);
            sceneLoader.LoadScene(0);
        }
    }

    public void ClearStep() { }
}
