/*
 * Pushes this object's rigidbody every physics step from player input: keyboard axes in the macOS
 * editor, and device tilt minus the shared mainMenu calibration on other platforms.
 */
using System;
using UnityScript.Lang;

[Serializable]
public class rigidBox : UnityEngine.MonoBehaviour
{
    private UnityEngine.Rigidbody thisRigidbody;
    
    public rigidBox()
    {
    }
    
    public virtual void Start()
    {
        thisRigidbody = rigidbody;
    }
    
    public virtual void FixedUpdate()
    {
        if (!thisRigidbody) return;
        UnityEngine.Vector3 dir = UnityEngine.Vector3.zero;
        if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.OSXEditor)
        {
            dir.x = UnityEngine.Input.GetAxis("Horizontal");
            dir.z = UnityEngine.Input.GetAxis("Vertical");
        }
        else
        {
            dir.x = UnityEngine.Input.acceleration.x - mainMenu.calibration.x;
            dir.z = UnityEngine.Input.acceleration.y - mainMenu.calibration.y;
            // Tilt (0.8, 0.9) with zero calibration has a squared length of 1.45, so it is scaled
            // down to length 1. Editor axes skip this step, so a diagonal can reach about 1.41.
            if (dir.sqrMagnitude > 1) dir.Normalize();
        }
        // The force is negated and scaled by 50, so clamped tilt gives at most 50 per step.
        thisRigidbody.AddForce(-dir * 50);
    }
    
    public virtual void Main()
    {
    }
}
