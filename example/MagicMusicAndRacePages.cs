// The model prefabs of the pages, as the host registers them under the paths the database names (Prefabs/<page>).
using UnityEngine;

public static partial class Example
{
    /// <summary>
    /// Places an object at (x, 0, z) under parent and scales it evenly. y is always 0.
    /// </summary>
    static GameObject PlacedObj(string name, Transform parent, float x, float z, float scale, params System.Type[] components)
    {
        GameObject go = Obj(name, parent, components);
        go.transform.localPosition = new Vector3(x, 0, z);
        go.transform.localScale = Vector3.one * scale;
        return go;
    }

    // The magician (Change) casts spells (feixing, Feixing) at five jars (tag Guanzi, their "jar" part in layer 8) that turn
    // into fruit (tag Fruit, Wuti keeps both); the host delivers the spell's trigger on the jar. Master plays its intro queue.
    static GameObject Magician()
    {
        GameObject root = Obj("Magician", null, typeof(Wuti));
        Transform r = root.transform;
        GameObject fashi = Model("fashi", r, "magician_tex", "daiji", "mohuzi", "shifa", "shifa2");
        // Layer 8 is the layer Change's mask selects below. The jar parts are put on it as well.
        fashi.tag = "Fashi"; fashi.layer = 8;
        fashi.transform.localPosition = new Vector3(0, 0, -0.3f);
        fashi.transform.localScale = Vector3.one * 0.2f;
        fashi.GetComponent<Animation>()["shifa"].length = 2f;
        fashi.AddComponent<AudioSource>();
        var c = fashi.AddComponent<Change>();
        // 1 << 8 is 256, the mask for layer 8.
        c.parentPos = r; c.layer = 1 << 8; c.moveSpeed = 1;
        c.shifa = Particles("shifa", fashi.transform);
        c.shifa1_clip = Clip("shifa1"); c.shifa2_clip = Clip("shifa2"); c.jizhong_clip = Clip("jizhong");
        c.banana_clip = Clip("banana"); c.apple_clip = Clip("apple"); c.orange_clip = Clip("orange");
        c.watermelon_clip = Clip("watermelon"); c.grapes_clip = Clip("grapes"); c.strawberry_clip = Clip("strawberry");
        // The spell starts 0.5 in front of the magician at 0.2 scale. Its box is a trigger, so
        // hits arrive as trigger events, not collisions.
        GameObject spell = PlacedObj("feixing", fashi.transform, 0, 0.5f, 0.2f, typeof(AudioSource), typeof(BoxCollider));
        spell.GetComponent<BoxCollider>().isTrigger = true;
        var f = spell.AddComponent<Feixing>();
        // The hit effect hangs under the root, not under the spell, so it does not move with the
        // spell.
        f.jizhong = Particles("jizhong", r);
        f.shifa2_clip = c.shifa2_clip;
        c.feixing = spell.transform;
        // The six fruit all start at the root's origin at 0.08 scale. Their names match the fruit
        // clip fields set above.
        foreach (string n in new[] { "banana", "apple", "orange", "watermelon", "grapes", "strawberry" })
            PlacedObj(n, r, 0, 0, 0.08f, typeof(Renderer)).tag = "Fruit";
        for (int i = 0; i < 5; i++)
        {
            // Five jars, with x from -0.24 to 0.24 in steps of 0.12. z alternates: jars 1, 3 and 5
            // sit at 0.15, jars 2 and 4 at 0.3.
            GameObject jar = PlacedObj("guanzi" + (i + 1), r, -0.24f + 0.12f * i, i % 2 == 0 ? 0.15f : 0.3f, 0.08f);
            jar.tag = "Guanzi";
            // Only the inner jar model is on layer 8. The tagged parent keeps its own layer.
            Model("jar", jar.transform, "magician_tex").layer = 8;
        }
        Obj("master", r, typeof(Animation), typeof(Master));
        return root;
    }

    // Seven instruments (tag Yueqi, layer 9, named as YueqiNum names them, clip "Take 001"); Yueqi on the root draws the
    // game and ensemble buttons and plays the sounds.
    static GameObject Yueqi()
    {
        GameObject root = Obj("Yueqi", null, typeof(AudioSource));
        var y = root.AddComponent<Yueqi>();
        // 1 << 9 is 512, the mask for layer 9, which every instrument is put on below.
        y.layer = 1 << 9;
        y.yinyue = Particles("yinyue", root.transform);
        for (int i = 0; i < 7; i++)
        {
            // Each name from YueqiNum for 0 to 6 also names the model, its clip and a field Yueqi
            // must have.
            string n = YueqiNum.NumberToName(i);
            GameObject g = Model(n, root.transform, "yueqi_tex", "Take 001");
            g.tag = "Yueqi"; g.layer = 9;
            // Four in a back row at z 0.25 (x -0.27, -0.09, 0.09, 0.27) and three in front at z
            // -0.05 (x -0.18, 0, 0.18).
            g.transform.localPosition = i < 4 ? new Vector3(-0.27f + 0.18f * i, 0, 0.25f) : new Vector3(-0.18f + 0.18f * (i - 4), 0, -0.05f);
            g.transform.localScale = Vector3.one * 0.1f;
            // Found by name. If Yueqi has no field "<name>_clip", GetField returns null and
            // SetValue throws.
            typeof(Yueqi).GetField(n + "_clip").SetValue(y, Clip(n));
        }
        y.prompt_clip = Clip("prompt"); y.win_clip = Clip("win"); y.failure_clip = Clip("failure"); y.ensemble_clip = Clip("ensemble");
        return root;
    }

    // The race: Car/race/racing/saiche (RaceControl, GameCheck; it drives round from normalPos and back); the scenery
    // (changjing, its Animator) holds the track at 1/100 scale: road, obstacles (tag and name Obstacle) spawned by
    // ObstaclesManager, trees (TreeManager) and a flower (FlowerToCamera); the road's three pieces loop from world z -400
    // back to 1039 (RoadManager). CountUI: the game's GUITextures. The prototype car (Test) runs on a track beside it.
    static GameObject Race()
    {
        GameObject root = Obj("Car", null);
        Transform race = Obj("race", root.transform).transform;
        GameObject saiche = Model("saiche", Obj("racing", race).transform, "race_tex", "xuanzhuan", "fadong", "run", "tingzhi");
        saiche.transform.localScale = Vector3.one * 0.1f;
        saiche.AddComponent<AudioSource>();
        saiche.AddComponent<CharacterController>();
        var rc = saiche.AddComponent<RaceControl>();
        rc.normalPos = Obj("normalPos", race).transform;
        rc.gamePos = PlacedObj("gamePos", race, 0, 0.2f, 1).transform;
        rc.changjing = Obj("changjing", race, typeof(Animator)).transform;
        rc.engine_clip = Clip("engine"); rc.run_clip = Clip("run"); rc.idle_clip = Clip("idle"); rc.idle_clip.length = 5;
        rc.turn_clip = Clip("turn"); rc.jump_clip = Clip("jump");
        saiche.AddComponent<GameCheck>().animator = rc.changjing.GetComponent<Animator>();

        // The track sits 1 above changjing at 0.01 scale, so road pieces 480 apart in the track
        // are 4.8 apart under changjing.
        Transform track = PlacedObj("track", rc.changjing, 0, 1, 0.01f).transform;
        for (int i = 0; i < 3; i++)
        {
            // Three road pieces at z 0, 480 and 960, with their colliders turned off.
            GameObject road = PlacedObj("road", track, 0, 480 * i, 1, typeof(Renderer), typeof(BoxCollider), typeof(RoadManager));
            road.GetComponent<BoxCollider>().enabled = false;
            road.GetComponent<RoadManager>().moveSpeed = 100;
        }
        Obj("obstacles", track, typeof(ObstaclesManager)).GetComponent<ObstaclesManager>().spawnTime = 2;
        for (int i = 0; i < 3; i++)
        {
            // Three obstacles all start at the track origin. Scale 10 makes each 0.1 under
            // changjing.
            GameObject o = PlacedObj("Obstacle", track, 0, 0, 10, typeof(Renderer), typeof(BoxCollider), typeof(Obstacle));
            o.tag = "Obstacle";
            o.GetComponent<Obstacle>().moveSpeed = 100;
        }
        // Trees is the shared anchor at (40, 300) that both tree managers receive.
        Transform trees = PlacedObj("Trees", track, 40, 300, 1).transform;
        foreach (float z in new[] { 0f, 150f })
        {
            var t = PlacedObj("tree", track, 40, z, 10, typeof(Renderer), typeof(TreeManager)).GetComponent<TreeManager>();
            t.Trees = trees; t.moveSpeed = 100;
        }
        PlacedObj("flower", track, -40, 50, 10, typeof(Renderer), typeof(FlowerToCamera));

        // The test track sits 0.45 to the side, outside changjing and its scale.
        Transform testTrack = PlacedObj("testTrack", race, 0.45f, 0, 1).transform;
        var test = PlacedObj("testcar", testTrack, 0, 0, 0.05f, typeof(Renderer), typeof(CharacterController), typeof(Test)).GetComponent<Test>();
        test.turnSpeed = 50; test.maxJumpSpeed = 60; test.gravity = 150;

        Transform ui = Obj("CountUI", root.transform).transform;
        // Countdown, title and retry, then five score and five high score textures.
        foreach (string n in new[] { "countdown", "gameTitle", "tryAgain", "score01", "score02", "score03", "score04", "score05",
            "hightScore01", "hightScore02", "hightScore03", "hightScore04", "hightScore05" })
            Obj(n, ui, typeof(GUITexture));
        return root;
    }
}
