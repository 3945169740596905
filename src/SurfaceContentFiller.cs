/*
 * Fills a scroll list with one button per custom surface from the SurfaceManager. It grows the
 * content height to fit and gives each button's inner child a sequential name starting at 100.
 */
using UnityEngine;
using UnityEngine.UI;

public class SurfaceContentFiller : MonoBehaviour
{
    public GameObject buttonPrefab;
    [SerializeField] private GameObject contentChildren;
    private SurfaceManager surfaceManager;
    private int customSlimeIndex = 100;

    private void Start()
    {
        surfaceManager = FindObjectOfType<SurfaceManager>();
        contentChildren = gameObject.transform.GetChild(0).gameObject;
        
        // Height grows by 321.5 per row of two, e.g. 5 surfaces give ceil(2.5) = 3 rows and add
        // 964.5.
        gameObject.GetComponent<RectTransform>().sizeDelta += new Vector2(0, (float)(System.Math.Ceiling((float)surfaceManager.customSurfaces.Count / 2) * 321.5));

        foreach (Surface customSlime in surfaceManager.customSurfaces)
        {
            var slimeButton = Instantiate(buttonPrefab, contentChildren.transform);


            slimeButton.name = customSlime.name;
            
            var child = slimeButton.transform.GetChild(0).GetChild(0);

            child.GetChild(0).GetComponent<Image>().sprite = customSlime.LoadTextureSprite(null);
            // These names continue after the built-in surfaces, so custom entries count up from
            // 100.
            child.name = customSlimeIndex.ToString();
            customSlimeIndex++;
        }
    }
}
