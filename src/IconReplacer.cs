using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds an on and off sprite pair for other components to read; it does nothing by itself.
/// </summary>
public class IconReplacer : MonoBehaviour
{
    public Sprite On;
    public Sprite Off;


    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
