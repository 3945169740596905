/*
 * On Start, raises the static event for the active scene's build index (0 for the main scene, 1
 * for the blender scene), and loads scenes asynchronously by index.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour
{
    public delegate void OnSceneLoaded();
    /// <summary>
    /// The empty default delegates let the events be raised when nothing has subscribed.
    /// </summary>
    public static event OnSceneLoaded OnMainSceneLoaded = delegate { };
    public static event OnSceneLoaded OnBlenderSceneLoaded = delegate { };
    
    private void Start()
    {

        // Any other build index raises no event.
        switch (SceneManager.GetActiveScene().buildIndex)
        {
            case 0:
                OnMainSceneLoaded();
                Debug.Log("MainSceneLoaded");
                break;
            case 1:
                OnBlenderSceneLoaded();
                Debug.Log("BlenderSceneLoaded");
                break;
        }
    }

    public void LoadScene(int index)
    {
        SceneManager.LoadSceneAsync(index);
    }
}
