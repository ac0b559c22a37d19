/*
 * Spins the object about rotationDir at seven times its components in degrees per second.
 */
using System;
using UnityScript.Lang;

[Serializable]
public class rotateObject : UnityEngine.MonoBehaviour
{
    public UnityEngine.Vector3 rotationDir;
    
    public rotateObject()
    {
    }
    
    public virtual void Update()
    {
        // A zero time scale means the game is paused, so the object stops turning.
        if (UnityEngine.Time.timeScale == 0) return;
        transform.Rotate(7 * rotationDir * UnityEngine.Time.deltaTime);
    }
    
    public virtual void Main()
    {
    }
}
