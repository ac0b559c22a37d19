/*
 * Boot component. Awake sets the shared mainMenu display settings before any Start runs. Start
 * then caps the frame rate, keeps the rolling-sound object across scene loads, and loads the main
 * menu.
 */
using System;
using UnityScript.Lang;

[Serializable]
public class startup : UnityEngine.MonoBehaviour
{
    public startup()
    {
    }
    
    public virtual void Awake()
    {
        mainMenu.retinaDisplay = true;
        mainMenu.SCREEN_WIDTH = 1080;
        mainMenu.SCREEN_HEIGHT = 640;
        // The asset prefix and mul of 2 go with the doubled resolution.
        mainMenu.resourcePrefix = "2x/";
        mainMenu.mul = 2;
    }
    
    public virtual void Start()
    {
        UnityEngine.Application.targetFrameRate = 60;
        UnityEngine.Object.DontDestroyOnLoad(UnityEngine.GameObject.Find("ballRollingSoundObj"));
        UnityEngine.Application.LoadLevel("mainMenu");
    }
    
    public virtual void Main()
    {
    }
}
