// The scenes, built in code as the host: only the objects that the scripts find by name or tag, or are handed in their fields.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public static partial class Example
{
    // Every page of the data, free and locked, with its printed size in millimetres and its model prefab.
    static readonly Dictionary<string, Func<GameObject>> Pages = new Dictionary<string, Func<GameObject>>
    {
        { "spire", Spire }, { "Plane", Airport }, { "applecat", AppleCat }, { "traffic", Traffic }, { "basketball", Basketball },
        { "hetang", Hetang }, { "butterfly", Butterfly }, { "fairy", Fairy }, { "sunflower", Sunflower }, { "yongmei", Yongmei },
        { "aquarium", Aquarium }, { "magician", Magician }, { "yueqi", Yueqi }, { "race", Race }, { "firedragon", Firedragon },
        { "pterosaur", Pterosaur },
    };
    public static readonly Vector2 PageSize = new Vector2(210, 297);
    // Where the phone is in a page's units (the page's scale is 100), looking straight down, when the page is partly or
    // fully in view.
    static readonly Vector3 PartView = new Vector3(-0.6f, 2, 0), FullView = new Vector3(0, 2, 0), BelowPartView = new Vector3(-0.6f, 0, 0);
    // The pages found and not lost, and the colouring of each page that came fully into view.
    static readonly List<string> tracked = new List<string>();
    static readonly Dictionary<string, Texture2D> coloured = new Dictionary<string, Texture2D>();

    static void RegisterScenes()
    {
        Host.RegisterScene("UIScene", UIScene);
        Host.RegisterScene("Preview", PreviewScene);
        Host.RegisterScene("ARScene", ARScene);
        Host.RegisterScene("03Game", Game03);
        foreach (var page in Pages) Host.RegisterPrefab("Prefabs/" + page.Key, page.Value);
    }

    static void UIScene()
    {
        CameraObject("Main Camera", new Vector3(0, 0, -10));
        var ui = new GameObject("UI").AddComponent<StartUI>();
        ui.background = new GameObject("background").transform;
        ui.sunshine = new GameObject("sunshine").transform;
        ui.activity_btn = Balloon("ballon_purple", -2.4f, 2);
        ui.community_btn = Balloon("ballon_cyan", -0.8f, 2);
        ui.language_btn = Balloon("ballon_red", 0.8f, 2);
        ui.help_btn = Balloon("ballon_green", 2.4f, 2);
        Balloon("start", 0, -1);
        Balloon("preview", 0, -3);
    }

    static SpriteRenderer Balloon(string name, float x, float y)
    {
        var go = new GameObject(name);
        go.transform.position = new Vector3(x, y, 0);
        go.AddComponent<BoxCollider>();
        return go.AddComponent<SpriteRenderer>();
    }

    static void PreviewScene()
    {
        var preview = new GameObject("Preview").AddComponent<Preview>();
        preview.preModel = new[] { "spire", "AppleCat", "Firedragon", "Plane" }.Select(n => Obj(n, preview.transform).transform).ToArray();
    }

    static void ARScene()
    {
        GameObject cam = CameraObject("ARCamera", Vector3.zero);
        cam.AddComponent<AudioSource>();
        cam.AddComponent<MainControlManager>();
        cam.AddComponent<GUIManarge>();
        cam.AddComponent<SpeechRecognitionManager>();
        new GameObject("ScanningArea");
        foreach (string page in Pages.Keys)
        {
            GameObject target = ImageTarget(page);
            target.AddComponent<MainManarge>();
            target.AddComponent<ImageCutManarge>();
            target.AddComponent<ImageEvent>();
        }
        GameObject gallery = ImageTarget("gallery");
        gallery.AddComponent<ShowImage>();
        gallery.AddComponent<ShowImageEvent>();
        tracked.Clear();
        coloured.Clear();
        Phone(gallery.transform, PartView, BelowPartView);   // before any page is found, the phone looks at the table where they lie
    }

    static GameObject ImageTarget(string page)
    {
        var target = new GameObject("Target_" + page);
        target.transform.localScale = Vector3.one * 100;
        var trackable = target.AddComponent<Vuforia.ImageTargetBehaviour>();
        trackable.TrackableName = page;
        trackable.SetSize(PageSize);
        return target;
    }

    static GameObject CameraObject(string name, Vector3 position)
    {
        var go = new GameObject(name) { tag = "MainCamera" };
        go.transform.position = position;
        go.AddComponent<Camera>();
        return go;
    }

    public static GameObject Target(string page)
    {
        GameObject go = GameObject.Find("Target_" + page);
        if (go == null) throw new ArgumentException("no page " + page + " in this scene");
        return go;
    }

    // The AR world as Vuforia keeps it (World Center Mode FIRST_TARGET): a page lies flat and unturned on the table, at the
    // origin, or beside the pages already in view; the phone (the ARCamera) moves.
    // The tracker finds the page: the phone moves to it, and it is at first only partly in view.
    public static void Found(string page)
    {
        Transform target = Target(page).transform;
        if (!tracked.Contains(page))
        {
            target.position = new Vector3(tracked.Select(p => Target(p).transform.position.x + 80).DefaultIfEmpty(0).Max(), 0, 0);
            tracked.Add(page);
        }
        Phone(target, PartView, BelowPartView);
        target.GetComponent<Vuforia.TrackableBehaviour>().SetFound();
        Host.RunFrames(1);
    }

    // The tracker loses the page.
    public static void Lost(string page)
    {
        Target(page).GetComponent<Vuforia.TrackableBehaviour>().SetLost();
        tracked.Remove(page);
        Host.RunFrames(1);
    }

    // The phone moves so that the page is fully in view: the camera frame now shows it, coloured as the child coloured it.
    public static void InView(string page, string colouring)
    {
        Transform target = Target(page).transform;
        Phone(target, FullView, Vector3.zero);
        coloured[page] = PageImage(colouring);
        Host.CameraFrame = CameraFrame(target, coloured[page]);
        Host.RunSeconds(0.2f);
    }

    // The phone moves round a page in view, to a point in the page's units; the camera frame is computed again from there.
    public static void MovePhone(string page, Vector3 at)
    {
        if (!tracked.Contains(page)) throw new ArgumentException("page " + page + " is not in view");
        Transform target = Target(page).transform;
        Phone(target, at, Vector3.zero);
        Texture2D image;
        if (coloured.TryGetValue(page, out image)) Host.CameraFrame = CameraFrame(target, image);
        Host.RunFrames(1);
    }

    // The phone at a point in the page's units, looking at another, with the page's top up on screen.
    static void Phone(Transform page, Vector3 at, Vector3 lookAt)
    {
        Transform phone = GameObject.Find("ARCamera").transform;
        phone.position = page.localToWorldMatrix.MultiplyPoint3x4(at);
        phone.rotation = Quaternion.LookRotation(page.localToWorldMatrix.MultiplyPoint3x4(lookAt) - phone.position, page.forward);
    }

    static Texture2D PageImage(string colouring)
    {
        var tex = new Texture2D(64, 64);
        if (colouring.EndsWith(".png")) { tex.LoadImage(File.ReadAllBytes(colouring)); return tex; }
        var colours = new Dictionary<string, Color>
        {
            { "red", new Color(0.9f, 0.1f, 0.1f) }, { "green", new Color(0.1f, 0.8f, 0.1f) },
            { "blue", new Color(0.1f, 0.2f, 0.9f) }, { "grey", new Color(0.5f, 0.5f, 0.5f) },
        };
        if (!colours.ContainsKey(colouring)) throw new ArgumentException("colour is red, green, blue, grey or a .png file");
        tex.SetPixels(Enumerable.Repeat(colours[colouring], 64 * 64).ToArray());
        return tex;
    }

    // The camera's image as the phone delivers it: on a portrait phone the back camera's frame lies turned against
    // the AR camera's viewport (what ImageCutManarge.getPointColor reads back), so pixel (px, py) sees viewport (1 - py/H, 1 - px/W).
    public static Texture2D CameraFrame(Transform target, Texture2D page)
    {
        int w = Screen.width, h = Screen.height;
        Camera cam = UnityEngine.Camera.main;
        Matrix4x4 toLocal = target.worldToLocalMatrix;
        float halfX = PageSize.x / 2 / PageSize.y, halfZ = 0.5f;
        var pixels = new Color[w * h];
        for (int py = 0; py < h; py++)
            for (int px = 0; px < w; px++)
            {
                Ray ray = cam.ViewportPointToRay(new Vector3(1 - py / (float)h, 1 - px / (float)w, 0));
                Vector3 o = toLocal.MultiplyPoint3x4(ray.origin), d = toLocal.MultiplyVector(ray.direction);
                Vector3 p = o - d * (o.y / d.y);
                float u = (p.x + halfX) / (2 * halfX), v = (p.z + halfZ) / (2 * halfZ);
                bool onPage = u >= 0 && u < 1 && v >= 0 && v < 1;
                pixels[py * w + px] = onPage ? page.GetPixel((int)(u * page.width), (int)(v * page.height)) : Color.white;
            }
        var frame = new Texture2D(w, h) { name = "camera frame" };
        frame.SetPixels(pixels);
        frame.Apply();
        return frame;
    }

    // Builders for the scenes and the model prefabs.
    public static GameObject Obj(string name, Transform parent, params Type[] components)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    // A model part: painted with a texture of that name (the chartlet the database names), tappable, with these animation clips.
    public static GameObject Model(string name, Transform parent, string texture, params string[] clips)
    {
        GameObject go = Obj(name, parent, typeof(Renderer), typeof(BoxCollider));
        var mat = new Material { name = name };
        mat.SetTexture("_MainTex", new Texture2D(4, 4) { name = texture });
        go.GetComponent<Renderer>().materials = new[] { mat };
        if (clips.Length > 0)
        {
            var anim = go.AddComponent<Animation>();
            anim.clip = new AnimationClip { name = clips[0] };
            foreach (string c in clips) anim[c].length = 1f;
        }
        return go;
    }

    public static AudioClip Clip(string name) { return new AudioClip { name = name }; }

    public static ParticleSystem Particles(string name, Transform parent) { return Obj(name, parent, typeof(ParticleSystem)).GetComponent<ParticleSystem>(); }
}
