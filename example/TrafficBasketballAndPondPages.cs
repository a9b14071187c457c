// The model prefabs of the pages, as the host registers them under the paths the database names (Prefabs/<page>),
// and the 03Game scene. Positions are in the image target's units (its scale is 100): the page spans x ±0.35, z ±0.5.
using UnityEngine;

public static partial class Example
{
    /// <summary>
    /// Layer 8 is given to the traffic light, and it is the bit of the mask that TrafficLights gets
    /// below.
    /// </summary>
    public const int TrafficLayer = 8;

    // A traffic light by the road (its Renderer's materials 1 and 2 are the red and green lamps) and two cars on the road,
    // each the other's car ahead; a car's parent's parent is the image target.
    static GameObject Traffic()
    {
        GameObject root = Obj("TrafficLights", null);
        // The light's x 0.2 and z -0.15 lie inside the page's x ±0.35 and z ±0.5. Scale 0.1 is a
        // local scale, so it multiplies with the scales of the parents.
        GameObject light = Part(Model("light", root.transform, "traffic_tex"), 0.2f, 0.05f, -0.15f, 0.1f);
        light.tag = "TrafficLights";
        light.layer = TrafficLayer;
        Renderer r = light.GetComponent<Renderer>();
        // Renderer.materials hands back a copy, so the lamps can only be set by assigning a whole
        // new array. Slot 0 keeps the model's own material, and slots 1 and 2 must stay red and
        // green.
        r.materials = new[] { r.materials[0], new Material { name = "red" }, new Material { name = "green", color = Color.green } };
        // 1 << 8 = 256 is the mask bit of TrafficLayer, the layer the light itself was just put
        // on.
        light.AddComponent<TrafficLights>().layer = 1 << TrafficLayer;
        Car a = TrafficCar("jiaoche", root.transform, 0.3f), b = TrafficCar("kache", root.transform, -0.12f);
        // The cars are linked only once both exist, since each one needs the other's transform.
        a.otherCar = b.transform;
        b.otherCar = a.transform;
        return root;
    }

    static Car TrafficCar(string name, Transform parent, float x)
    {
        GameObject go = Part(Model(name, parent, name, "xingshi", "shache", "fadong"), x, 0, -0.3f, 0.08f);
        go.AddComponent<AudioSource>();
        Car car = go.AddComponent<Car>();
        car.maxMoveSpeed = 10;
        car.honking_clip = Clip("honking"); car.start_clip = Clip("start"); car.stop_clip = Clip("stop"); car.driving_clip = Clip("driving");
        return car;
    }

    // A court (the painted floor "Diban"), a backboard with its rim "Cylinder" and net trigger "check", the ball (tag "Lanqiu",
    // a child of the page's root, so its parent's parent is the image target), a player who jumps in, and the score board CountUI.
    static GameObject Basketball()
    {
        GameObject root = Obj("Basketball", null);
        Model("Diban", root.transform, "basketball_tex");
        GameObject board = Part(Model("lanban", root.transform, "lanban", "daiji", "zuoyou"), 0, 0.3f, -0.4f, 0.1f);
        board.AddComponent<Lanban>();
        Obj("Cylinder", board.transform, typeof(BoxCollider));
        Obj("check", board.transform, typeof(BoxCollider)).GetComponent<BoxCollider>().isTrigger = true;
        GameObject ball = Part(Obj("lanqiu", root.transform, typeof(SphereCollider), typeof(AudioSource)), 0, 0.0192f, 0.3f, 0.05f);
        ball.tag = "Lanqiu";
        Rigidbody body = ball.AddComponent<Rigidbody>();
        // Being kinematic with gravity off, the body is not moved by physics. Lanqiu gets its own
        // gravity and bounce values below.
        body.isKinematic = true;
        body.useGravity = false;
        // One PhysicMaterial instance goes to both the collider and Lanqiu, so a change made
        // through Lanqiu reaches the collider too.
        var bounce = new PhysicMaterial { name = "pengzhuang" };
        ball.GetComponent<SphereCollider>().material = bounce;
        Lanqiu q = ball.AddComponent<Lanqiu>();
        q.gravity = 100; q.tanqi = 40; q.resetTime = 2; q.pengzhuang = bounce;
        q.tandi_clip = Clip("tandi"); q.huanhu_clip = Clip("huanhu"); q.shuawang_clip = Clip("shuawang"); q.tanlankuang_clip = Clip("tanlankuang");
        // The particles sit on the board, and Music is handed this same particle object as Lanqiu.
        q.particle = Particles("lizi", board.transform);
        GameObject player = Part(Model("qiuyuan", root.transform, "qiuyuan", "tiao", "tou", "down"), 0.2f, 0, 0, 0.1f);
        Music m = player.AddComponent<Music>();
        m.mainMusic = player.AddComponent<AudioSource>();
        m.luodi = Clip("luodi"); m.shuawang = Clip("shuawang"); m.tanlankuang = Clip("tanlankuang"); m.par = q.particle.gameObject;
        GameObject ui = Obj("CountUI", root.transform);
        foreach (string n in new[] { "ball", "multiplication", "life01", "life02", "score01", "score02", "score03", "over01", "over02", "over03" })
            Obj(n, ui.transform, typeof(GUITexture));
        ui.AddComponent<UIManager>().lanqiu = q;
        return root;
    }

    // The pond idles ("daiji", looping, played on its own), rains (the particles "rain", the rain sound) and the frog jumps.
    static GameObject Hetang()
    {
        GameObject root = Model("Hetang", null, "hetang_tex", "daiji", "jump");
        Animation anim = root.GetComponent<Animation>();
        anim["daiji"].wrapMode = WrapMode.Loop;
        anim.playAutomatically = true;
        AudioSource rainSound = root.AddComponent<AudioSource>();
        rainSound.clip = Clip("rain");
        rainSound.loop = true;
        Hetang h = root.AddComponent<Hetang>();
        h.frog_clip = Clip("frog");
        h.rain = Particles("rain", root.transform);
        return root;
    }

    // The lotus-pond game: the water (Flow) falls from initPos onto the "Plane", through checks worth their points.
    static void Game03()
    {
        Transform initPos = Obj("initPos", null).transform;
        initPos.position = new Vector3(0, 5, 0);
        GameObject water = Obj("water", null, typeof(SphereCollider), typeof(AudioSource));
        water.transform.position = initPos.position;
        // With gravity off, the water stays at initPos (0, 5, 0) until a script moves it.
        water.AddComponent<Rigidbody>().useGravity = false;
        Flow flow = water.AddComponent<Flow>();
        flow.initPos = initPos;
        flow.bingo = Clip("bingo");
        Obj("Plane", null, typeof(BoxCollider)).transform.localScale = new Vector3(10, 0.1f, 10);
        int[] advances = { 1, 5, 10 };
        for (int i = 0; i < advances.Length; i++)
        {
            GameObject check = Obj("check" + advances[i], null, typeof(BoxCollider));
            // x = 2i - 2 puts check1, check5 and check10 at x -2, 0 and 2. All three are at height
            // 2, below the water's start at 5.
            check.transform.position = new Vector3(i * 2 - 2, 2, 0);
            check.GetComponent<BoxCollider>().isTrigger = true;
            check.AddComponent<Check>().advance = advances[i];
        }
        GUITexture tryAgain = Obj("tryAgain", null, typeof(GUITexture)).GetComponent<GUITexture>();
        tryAgain.texture = Resources.Load<Texture2D>("UIImage/basketball(ui)/tryAgain");
        UI ui = Obj("03Game", null, typeof(UI)).GetComponent<UI>();
        ui.tryAgain = tryAgain; ui.maxTime = 30; ui.flow = water.transform; ui.initPos = initPos;
        Obj("GameButton", null, typeof(GameButton));
    }

    static GameObject Part(GameObject go, float x, float y, float z, float scale)
    {
        go.transform.localPosition = new Vector3(x, y, z);
        go.transform.localScale = Vector3.one * scale;
        return go;
    }
}
