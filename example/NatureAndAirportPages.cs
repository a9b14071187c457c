// The model prefabs of the pages, as the host registers them under the paths the database names (Prefabs/<page>).
using UnityEngine;

public static partial class Example
{
    // Silkworm, cocoon and butterfly (ButterflyManager): taps anywhere move the stages on; the butterfly flies to the tree top.
    static GameObject Butterfly()
    {
        GameObject root = Obj("Butterfly", null, typeof(AudioSource));
        Transform r = root.transform;
        var m = root.AddComponent<ButterflyManager>();
        m.source = root.GetComponent<AudioSource>();
        m.chongpa = Clip("chongpa"); m.pojian = Clip("pojian"); m.hudiedaiji = Clip("hudiedaiji"); m.hudiefeixing = Clip("hudiefeixing");
        // The silkworm is scaled to a tenth. chongBone is its child and follows it.
        m.chong = Model("chong", r, "butterfly_tex");
        m.chong.transform.localScale = Vector3.one * 0.1f;
        m.chongBone = Obj("chongBone", m.chong.transform);
        // Cocoon and butterfly share the yongdie parent, so moving yongdie moves both.
        m.yongdie = Obj("yongdie", r);
        m.yong = Model("yong", m.yongdie.transform, "butterfly_tex");
        m.hudie = Model("hudie", m.yongdie.transform, "butterfly_tex", "pj1", "qifei", "feixing", "dfj", "daiji");
        // pj1 and qifei are each fixed at 0.7 s.
        m.hudie.GetComponent<Animation>()["pj1"].length = 0.7f;
        m.hudie.GetComponent<Animation>()["qifei"].length = 0.7f;
        Obj("Bone051", m.hudie.transform);
        m.sankai = Particles("sankai", r);
        m.TreeTopPoint = Obj("TreeTopPoint", r);
        m.TreeTopPoint.transform.localPosition = new Vector3(0.04f, 0.03f, 0);   // 50 s per unit: the flight takes 2.5 s
        m.HudiePoint = Obj("HudiePoint", r);
        // HudiePoint is 0.03 straight below TreeTopPoint.
        m.HudiePoint.transform.localPosition = new Vector3(0.04f, 0, 0);
        m.OtherButterA = Model("OtherButterA", r, "butterfly_tex", "pj", "dfj");
        m.OtherButterB = Model("OtherButterB", r, "butterfly_tex", "pj", "dfj");
        return root;
    }

    // The airport (Feiji, Paodao, Changjing): a tap on the plane (feiji001_001, tagged Feiji) takes it off; the runway and the scenery move.
    static GameObject Airport()
    {
        GameObject root = Obj("Plane", null);
        GameObject plane = Model("feiji001_001", root.transform, "Plane_tex", "idle", "qifei", "jiangluo", "feixing");
        plane.tag = "Feiji";
        plane.transform.localPosition = new Vector3(0, 0.1f, 0);
        // The box is 0.6 wide and deep and 0.2 high. The plane must already carry a BoxCollider,
        // or this line throws.
        plane.GetComponent<BoxCollider>().size = new Vector3(0.6f, 0.2f, 0.6f);
        // Take-off lasts 6 s and landing 10 s.
        plane.GetComponent<Animation>()["qifei"].length = 6f;
        plane.GetComponent<Animation>()["jiangluo"].length = 10f;
        var feiji = plane.AddComponent<Feiji>();
        // One engine clip serves as both the source's clip and feiji.engine.
        plane.AddComponent<AudioSource>().clip = feiji.engine = Clip("engine");
        feiji.qifeiyuyin = Clip("qifeiyuyin"); feiji.jiangluoyuyin = Clip("jiangluoyuyin"); feiji.qifei = Clip("qifei"); feiji.jiangluo = Clip("jiangluo");
        feiji.changjing = root;   // broadcasts the plane's state to the whole airport, the plane itself included
        GameObject scene = Obj("changjing", root.transform);
        var changjing = scene.AddComponent<Changjing>();
        // tiankong is a sibling of changjing under the root, so moving the scenery does not move
        // it.
        changjing.plane = Obj("tiankong", root.transform, typeof(Renderer)).transform;
        changjing.cloud = Particles("yun", scene.transform);
        // paodao001 is the visible runway, placed under the paodao object that carries Paodao.
        Obj("paodao001", Obj("paodao", scene.transform, typeof(Paodao)).transform, typeof(Renderer));
        return root;
    }

    // Three sunflowers (SunFlower, FaceToSun) that come up in turn out of the dirt; their flower heads turn to the camera (ToCamera).
    static GameObject Sunflower()
    {
        GameObject root = Obj("SunFlower", null, typeof(AudioSource));
        // The root's single AudioSource plays the growing sound, zhangchu, for all three flowers.
        var s = root.AddComponent<SunFlower>();
        (s.source = root.GetComponent<AudioSource>()).clip = Clip("zhangchu");
        Transform bed = Obj("huatan", root.transform).transform;
        // Each call returns a flower and hands back its dirt through out.
        s.flower1 = Flower(bed, 1, out s.dirt1);
        s.flower2 = Flower(bed, 2, out s.dirt2);
        s.flower3 = Flower(bed, 3, out s.dirt3);
        return root;
    }

    static Transform Flower(Transform bed, int i, out ParticleSystem dirt)
    {
        GameObject f = Model("flower" + i, bed, "sunflower_tex", "Appear", "FaceToSun");
        // Flowers 1, 2 and 3 sit at x -0.2, 0 and 0.2.
        f.transform.localPosition = new Vector3(0.2f * (i - 2), 0, 0);
        f.transform.localScale = Vector3.one * 0.2f;
        var face = f.AddComponent<FaceToSun>();
        face.transform001 = Obj("Bone001", f.transform).transform;
        face.transform001.localRotation = Quaternion.Euler(0, 0, -90);   // the stem bone, turned as RotateToSun keeps it
        face.transform001_008 = Obj("Bone001_008", face.transform001).transform;
        face.transform001_008.localRotation = Quaternion.Euler(0, 120, 0);   // the head (its -forward) looks up 60 degrees, to the page's top
        Obj("huapan", face.transform001_008, typeof(Renderer), typeof(ToCamera));
        // The dirt hangs under the bed, not under the flower, and copies the flower's start
        // position, so it stays in the bed when the flower moves.
        dirt = Particles("dirt" + i, bed);
        dirt.transform.localPosition = f.transform.localPosition;
        return f.transform;
    }

    // The plum poem (Yongmei): a tap shows the poem (its Animator) and the blossom opens (Bloom), with the poem read out.
    static GameObject Yongmei()
    {
        GameObject root = Obj("Yongmei", null, typeof(AudioSource));
        root.GetComponent<AudioSource>().clip = Clip("yongmei_shi");
        var y = root.AddComponent<Yongmei>();
        GameObject poem = Obj("poem", root.transform, typeof(Animator), typeof(Renderer));
        // The poem starts hidden. Yongmei shows it on the tap.
        poem.SetActive(false);
        y.poem = poem.transform;
        GameObject plum = Model("meihua", root.transform, "yongmei_tex", "Bloom");
        // Bloom is fixed at 3 s.
        plum.GetComponent<Animation>()["Bloom"].length = 3f;
        y.plum = plum.transform;
        return root;
    }

    // The aquarium (Shark, GameControl, Tiddler, FishSpawner): eight small fish (tag Tiddler, layer 8) and the shark in the tank,
    // whose local space is where Fish keeps them; and the water with its tile (WaterTile, PlanarReflection, WaterBase).
    static GameObject Aquarium()
    {
        GameObject root = Obj("Aquarium", null);
        Transform tank = Obj("yugang", root.transform).transform;
        // PlanarReflection, WaterBase and the water's AudioSource sit on one object. The tile and
        // GameControl take them from there.
        GameObject water = Obj("water", root.transform, typeof(PlanarReflection), typeof(WaterBase), typeof(AudioSource));
        var tile = Obj("WaterTile", water.transform, typeof(Renderer), typeof(WaterTile)).GetComponent<WaterTile>();
        tile.reflection = water.GetComponent<PlanarReflection>();
        tile.waterBase = water.GetComponent<WaterBase>();
        GameObject shark = Model("Shark", tank, "aquarium_tex", "yidong", "chi", "swing", "eat");
        // The shark starts 0.7 up in the tank at 0.01 scale.
        shark.transform.localPosition = new Vector3(0, 0.7f, 0);
        shark.transform.localScale = Vector3.one * 0.01f;
        shark.GetComponent<Animation>()["swing"].length = 2f;
        var s = shark.AddComponent<Shark>();
        s.chi = Clip("chi");
        // 1 << 8 is 256, the mask for layer 8, which each small fish is put on below.
        s.layer = 1 << 8;
        var game = shark.AddComponent<GameControl>();
        game.sharkSource = shark.AddComponent<AudioSource>();
        game.waterSource = water.GetComponent<AudioSource>();
        // eatClip reuses the shark's chi clip.
        game.eatClip = s.chi; game.swingClip = Clip("baidong"); game.waterClip1 = Clip("shui1"); game.waterClip2 = Clip("shui2");
        for (int i = 0; i < 8; i++)
        {
            GameObject fish = Model("Tiddler" + i, tank, "aquarium_tex", "Take 001");
            fish.tag = "Tiddler";
            fish.layer = 8;
            // x steps -0.3, -0.1, 0.1, 0.3 by i % 4, y is 0.6, 0.65 or 0.7 by i % 3, and fish 0 to
            // 3 sit at z -0.4, fish 4 to 7 at 0.4. Fish 5: (-0.1, 0.7, 0.4).
            fish.transform.localPosition = new Vector3(0.2f * (i % 4) - 0.3f, 0.6f + 0.05f * (i % 3), i < 4 ? -0.4f : 0.4f);
            fish.transform.localScale = Vector3.one * 0.01f;
            // 10 x 10 x 20 in the fish's own space is 0.1 x 0.1 x 0.2 in the tank at its 0.01
            // scale.
            fish.GetComponent<BoxCollider>().size = new Vector3(10, 10, 20);
            fish.AddComponent<Tiddler>();
        }
        // The spawner sits at x 0.8, at the shark's height of 0.7.
        Obj("FishSpawner", tank, typeof(FishSpawner)).transform.localPosition = new Vector3(0.8f, 0.7f, 0);
        return root;
    }
}
