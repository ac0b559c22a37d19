/*
 * Holds a layer mask field for the inspector; it has no behaviour.
 */
using System;
using UnityScript.Lang;

[Serializable]
public class raycastCol : UnityEngine.MonoBehaviour
{
    public UnityEngine.LayerMask layerMask;
    
    public raycastCol()
    {
    }
    
    public virtual void Main()
    {
    }
}
