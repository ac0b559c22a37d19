// What the game's scene files would hold, built on the engine stand-in: the objects, their
// components and the values set on them in the editor.
using System.Collections.Generic;
using UnityEngine;

static class Scenes
{
    // The objects built, by name, so that `look NAME` finds inactive ones too.
    internal static readonly Dictionary<string, GameObject> Made = new Dictionary<string, GameObject>();

    public static void Register()
    {
        Made.Clear();
        StandIn.Scenes["splash"] = () => Make("logoSplash").AddComponent<LogoSplash>().logoImage = new Texture2D(540, 540) { name = "logo" };
        StandIn.Scenes["startup"] = () =>
        {
            Make("startup").AddComponent<startup>();
            Make("ballRollingSoundObj").AddComponent<AudioSource>();
        };
        StandIn.Scenes["mainMenu"] = MainMenu;
        for (int n = 1; n <= 65; n++) StandIn.Scenes["level" + n] = () => { };
    }

    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        var g = new GameObject(name);
        g.transform.parent = parent;
        g.transform.localPosition = new Vector3(x, y, z);
        return Made[name] = g;
    }

    // Slots 1 to 65, nine a page in 3 x 3, page n at x = n * 30 under levelThumbs.
    static void MainMenu()
    {
        Make("mainMenu").AddComponent<mainMenu>();
        Make("soundPlayer").AddComponent<AudioSource>();
        Make("Main Camera", null, 0, 0, -10).AddComponent<Camera>();
        var thumbs = Make("levelThumbs").transform;
        for (int k = 0; k < 65; k++)
        {
            var slot = Make((k + 1).ToString(), thumbs, k / 9 * 30 + (k % 3 - 1) * 5, (1 - k % 9 / 3) * 3);
            slot.AddComponent<BoxCollider>().size = new Vector3(3, 2, 1);
            slot.AddComponent<Renderer>();
            Make("thumb", slot.transform).AddComponent<Renderer>();
            Make("lock", slot.transform).AddComponent<Renderer>();
        }
    }
}
