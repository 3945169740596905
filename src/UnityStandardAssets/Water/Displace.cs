/*
 * Turns the global water vertex displacement shader keywords on or off to follow this component's
 * enabled state, in edit mode too.
 */
using UnityEngine;

namespace UnityStandardAssets.Water
{
    [ExecuteInEditMode]
    [RequireComponent(typeof (WaterBase))]
    public class Displace : MonoBehaviour
    {
        public void Awake()
        {
            // Awake applies the current state once, so a component that starts disabled still sets
            // the OFF keyword.
            if (enabled)
                OnEnable();
            else
                OnDisable();
           
        }

        public void OnEnable()
        {
            Shader.EnableKeyword("WATER_VERTEX_DISPLACEMENT_ON");
            Shader.DisableKeyword("WATER_VERTEX_DISPLACEMENT_OFF");    
        }       
        
        public void OnDisable()
        {
            Shader.EnableKeyword("WATER_VERTEX_DISPLACEMENT_OFF");
            Shader.DisableKeyword("WATER_VERTEX_DISPLACEMENT_ON");    
        }
    }
}
