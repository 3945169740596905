/*
 * While A is held, raises a stored alpha by half of deltaTime per frame. Every frame, it writes
 * the material's starting color with that alpha back to the material.
 */
using UnityEngine;

public class MaterialSmooth : MonoBehaviour
{
    Color textureColor;
    Material mat;
    private float t = 0.0f;
    private float duration = 1f;

    // Use this for initialization
    void Start()
    {
        textureColor = GetComponent<Renderer>().material.color;
        mat = GetComponent<Renderer>().material;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKey(KeyCode.A) && (t < 255))
            t += Time.deltaTime * 0.5f;
        else if (Input.GetKey(KeyCode.A) && (t == 255))
            t += Time.deltaTime * 0.5f;

        textureColor.a = t;
        mat.color = textureColor;
    }
}
