// What the game's scene files would hold, built on the engine stand-in: the objects, their
// components and the values set on them in the editor.
using System.Collections.Generic;
using UnityEngine;

static class Scenes
{
    // The objects built, by name and by path from their root, so that `look NAME` finds inactive ones too.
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
        for (int n = 1; n <= 65; n++) StandIn.Scenes["level" + n] = Level;
    }

    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        var g = new GameObject(name);
        g.transform.parent = parent;
        g.transform.localPosition = new Vector3(x, y, z);
        return Made[name] = Made[PathOf(g.transform)] = g;
    }

    static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;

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
            // Level 1 is always open, and mainMenu never touches its lock: the scene holds it off.
            Make("lock", slot.transform).AddComponent<Renderer>().gameObject.SetActive(k > 0);
        }
    }

    const int WallLayer = 8;

    // A box collider scaled to the given size.
    static GameObject Box(string name, float x, float y, float z, float width, float height, float depth, bool trigger = false)
    {
        var g = Make(name, null, x, y, z);
        g.transform.localScale = new Vector3(width, height, depth);
        g.AddComponent<BoxCollider>().isTrigger = trigger;
        return g;
    }

    static GameObject Wall(string name, float x, float y, float z, float width, float height, float depth)
    {
        var g = Box(name, x, y, z, width, height, depth);
        g.tag = "wallTag";
        g.layer = WallLayer;
        return g;
    }

    // One demo layout for every level: a floor from -10 to 10 (top at y = 0) with a hole trench
    // along its -x side and a water trench along its -z side (bottoms at y = -2), walled round;
    // the ball spawns at the centre. What a tilt reaches is in the README.
    static void Level()
    {
        Make("level");
        var camParent = Make("camParent");
        Make("Main Camera", camParent.transform, 0, 15, -10).AddComponent<Camera>();

        Wall("floor", 1.5f, -1, 1.5f, 17, 2, 17);
        Wall("base", 0, -3.5f, 0, 24, 3, 24);
        Wall("wallWest", -11, -0.5f, 0, 2, 5, 24);
        Wall("wallEast", 11, -0.5f, 0, 2, 5, 24);
        Wall("wallNorth", 0, -0.5f, 11, 20, 5, 2);
        Wall("wallSouth", 0, -0.5f, -11, 20, 5, 2);
        Box("bottomTrigger", -8.5f, -1.5f, 0, 3, 1, 20, true);
        Box("waterTrigger", 1.5f, -1.5f, -8.5f, 17, 1, 3, true);
        Box("smallBallTrigger", -2, 0.5f, 0, 1, 1, 1, true);
        Box("bigBallTrigger", -4.5f, 0.5f, 0, 1, 1, 1, true);
        Box("CannonBall", 3, 0.5f, -3, 1, 1, 1, true);
        Box("lastTrigger", 8, 0.5f, 0, 2, 1, 4);

        var ball = Make("ball", null, 0, 0.25f, 0);
        ball.tag = "ballTag";
        ball.AddComponent<Rigidbody>();
        ball.AddComponent<SphereCollider>().radius = 0.25f;
        ball.AddComponent<AudioSource>();
        ball.AddComponent<ballScript>().layerMask = 1 << WallLayer;
        foreach (var child in new[] { "mesh", "ballPlane", "shadow-ball", "trail" }) Make(child, ball.transform).AddComponent<Renderer>();
        LevelScripts();
    }

    static GameObject Shown(string name, float x, float y, float z)
    {
        var g = Make(name, null, x, y, z);
        g.AddComponent<Renderer>();
        return g;
    }

    // One working set of each level script, wired as a scene would wire it.
    static void LevelScripts()
    {
        var laser = Shown("laser", 0, 0.5f, -3);
        var door1 = Make("door1", null, 0, 1, 6);
        door1.AddComponent<Animation>();
        var button = Make("switchButton", null, 0, 0, 3);
        button.AddComponent<Animation>();
        var doorSwitch = Box("doorSwitch1", 0, 0.5f, 3, 1, 1, 1, true).AddComponent<doorSwitch>();
        doorSwitch.laserObject = laser;
        doorSwitch.buttonObject = button;
        doorSwitch.objToDisable = Shown("barrier", 0, 1, 5);
        Box("laserDoorClose", 0, 0.5f, -3, 1, 1, 1, true).AddComponent<laserDoorClose>().laserObject = laser;
        Box("checkpoint", -3, 0.5f, 3, 1, 1, 1, true).AddComponent<checkpoint>();
        var door2 = Make("door2", null, 6, 1, 6);
        door2.AddComponent<Animation>();
        Box("opener2", 4, 0.5f, 4, 1, 1, 1, true).AddComponent<DoorTrigger>().doorToOpen = door2;
        Box("fan", 3, 0.5f, 0, 2, 1, 2, true).AddComponent<fanTrigger>().forceDir = new Vector3(0, 0, 30);

        Shown("pulse", -5, 1, 8).AddComponent<PulseAlpha>();
        Shown("bizli", -3, 1, 8).AddComponent<bizliAnim>();
        Make("rotator", null, 3, 1, 8).AddComponent<rotateObject>().rotationDir = new Vector3(0, 30, 0);
        Shown("scroller", 5, 1, 8).AddComponent<scrollTexture>().scrollDir = new Vector2(1, 0);
        GameObject.Find("level").AddComponent<raycastCol>().layerMask = 1 << WallLayer;

        // East of the walls, eight pens: four boxes beside their pools, four balls beside their
        // slots. The tilt pushes each (rigidBox) toward the pool or slot at its -z end.
        Wall("penFloor", 30.5f, -0.5f, 0, 26, 1, 11);
        Wall("penNorth", 30.5f, 0.5f, 5, 26, 3, 1);
        Wall("penSouth", 30.5f, 0.5f, -5, 26, 3, 1);
        for (int i = 0; i <= 8; i++) Wall("penSide", 18.5f + 3 * i, 0.5f, 0, 1, 3, 9);
        for (int i = 0; i < 8; i++)
        {
            float x = 20 + 3 * i;
            var item = i < 4 ? Box($"Box{i + 1}-col", x, 0.5f, 2.5f, 1, 1, 1) : Make($"rigid_{i - 3}", null, x, 0.25f, 2.5f);
            if (i >= 4) item.AddComponent<SphereCollider>().radius = 0.25f;
            item.AddComponent<Rigidbody>();
            item.AddComponent<rigidBox>();
            var pool = Box(i < 4 ? $"pool{i + 1}" : $"slot{i - 3}", x, 0.5f, -3.5f, 2, 1, 2, true);
            if (i < 4) pool.AddComponent<WaterTrigger>();
            else pool.AddComponent<BallCounterTrigger>();
        }
        Shown("electric", 24.5f, 1, -4);
        Make("anim-ground", null, 36.5f, 0, -4).AddComponent<Animation>();
    }
}
