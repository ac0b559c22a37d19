/*
 * Slides the material's main texture offset along scrollDir, and holds it still while the time
 * scale is zero.
 */
using System;
using UnityScript.Lang;

[Serializable]
public class scrollTexture : UnityEngine.MonoBehaviour
{
    public UnityEngine.Vector2 scrollDir;
    
    public scrollTexture()
    {
    }
    
    public virtual void Update()
    {
        if (UnityEngine.Time.timeScale == 0) return;
        // The offset wraps every 2.5 seconds: at time 3.0 it is scrollDir times 0.5.
        renderer.material.mainTextureOffset = scrollDir * (UnityEngine.Time.time % 2.5f);
    }
    
    public virtual void Main()
    {
    }
}
