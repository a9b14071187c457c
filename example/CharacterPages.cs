// The model prefabs of the pages, as the host registers them under the paths the database names (Prefabs/<page>).
using System.Linq;
using UnityEngine;

public static partial class Example
{
    // Spirit: the dancer, its music and its sparkles.
    static GameObject Spire()
    {
        // The type list passed to Obj puts an AudioSource on the root, which the controller later
        // fetches through GetComponent.
        GameObject root = Obj("spire", null, typeof(AudioSource));
        var c = root.AddComponent<SprieControrler>();
        c.spire = Model("spire_body", root.transform, "spire_tex", "daiji", "Dance", "loading");
        c.m_source = root.GetComponent<AudioSource>();
        c.daijiClip = Clip("spire_daiji");
        c.tiaowuClip = Clip("spire_tiaowu");
        // Both particle systems hang under the root, so they follow the dancer's placement. stars
        // is element 0 and sparkle element 1.
        c.ps = new[] { Particles("stars", root.transform), Particles("sparkle", root.transform) };
        return root;
    }

    // Apple cat: the cat eats the apple painted on the page.
    static GameObject AppleCat()
    {
        GameObject root = Obj("AppleCat", null, typeof(AudioSource));
        var c = root.AddComponent<AppleCatControler>();
        c.Cat = Model("Cat", root.transform, "applecat_tex", "daiji", "haochi", "buhaochi", "mihuo");
        // The apple shares the cat's texture and sits 0.3 units to its side. It gets no controller
        // field and no animation names.
        Model("apple", root.transform, "applecat_tex").transform.localPosition = new Vector3(0.3f, 0, 0);
        c.m_source = root.GetComponent<AudioSource>();
        c.hongse = Clip("hongse"); c.tianClip = Clip("tian");
        c.lvse = Clip("lvse"); c.suanClip = Clip("suan");
        c.buzhidao = Clip("buzhidao");
        return root;
    }

    // Fire dragon: standing (long1: daiji, qifei), flying (long2: feixiang, penghuo), fire or ice from its mouth.
    static GameObject Firedragon()
    {
        // The single AudioSource on the root is shared by all five dragon clips.
        GameObject root = Obj("Firedragon", null, typeof(AudioSource));
        var c = root.AddComponent<FiredragonControler>();
        c.long1 = Model("long1", root.transform, "firedragon_tex", "daiji", "qifei");
        c.long1.GetComponent<Animation>()["qifei"].length = 3f;
        c.long2 = Model("long2", root.transform, "firedragon_tex", "feixiang", "penghuo");
        // The fire and ice particles are children of long2, so they move with the flying model.
        // Huoyan and bingdong below sit under the separate Emptyobj anchor.
        c.penhuo = Particles("penhuo", c.long2.transform);
        c.penbing = Particles("penbing", c.long2.transform);
        c.Emptyobj = Obj("Emptyobj", root.transform);
        c.Huoyan = Particles("Huoyan", c.Emptyobj.transform);
        c.bingdong = Particles("bingdong", c.Emptyobj.transform);
        c.m_source = root.GetComponent<AudioSource>();
        c.m_longDJ = Clip("long_daiji"); c.m_longQF = Clip("long_qifei"); c.m_longFX = Clip("long_feixiang");
        c.m_longPH = Clip("long_penhuo"); c.m_longPB = Clip("long_penbing");
        return root;
    }

    // Pterosaur: the big one flies away, the egg hatches and the baby climbs out.
    static GameObject Pterosaur()
    {
        GameObject root = Obj("Pterosaur", null, typeof(AudioSource));
        var c = root.AddComponent<PterosaurControler>();
        c.feilong = Model("feilong", root.transform, "pterosaur_tex", "daiji", "feizou");
        c.feilong.GetComponent<Animation>()["feizou"].length = 5f;
        c.dandan = Model("dandan", root.transform, "pterosaur_tex", "fuhua");
        c.dandan.GetComponent<Animation>()["fuhua"].length = 3.2f;
        // The baby is a child of the egg, so it follows the egg's transform and is hidden whenever
        // the egg is deactivated.
        c.xiaoyilong = Model("xiaoyilong", c.dandan.transform, "pterosaur_tex", "daiji", "baobaopachu");
        c.xiaoyilong.GetComponent<Animation>()["baobaopachu"].length = 7f;
        c.m_source = root.GetComponent<AudioSource>();
        c.m_longZW = Clip("yilong_daiji"); c.m_longFZ = Clip("yilong_feizou"); c.m_FH = Clip("fuhua");
        c.m_danDJ = Clip("dan_daiji"); c.m_XLSZB = Clip("xiaoyilong");
        return root;
    }

    // Little fairy: her body, her nine pieces of clothing, the change effect with its sound, her voice.
    static GameObject Fairy()
    {
        GameObject root = Obj("LittleFairy", null, typeof(AudioSource));
        var c = root.AddComponent<LittleFairyControler>();
        c.LittleFairy = Model("LittleFairy_body", root.transform, "fairy_tex", "daiji", "tiaowu1", "zhuanshen");
        c.LittleFairy.GetComponent<Animation>()["zhuanshen"].length = 2f;
        c.LittleFairyCloths = Model("LittleFairyCloths", root.transform, "fairy_tex", "daiji");
        // Creates cloth0 to cloth8 under the clothing model; ChangeObjs keeps them in that index
        // order.
        c.ChangeObjs = Enumerable.Range(0, 9).Select(i => Obj("cloth" + i, c.LittleFairyCloths.transform)).ToArray();
        // The change effect's sound gets its own AudioSource on Emptyobj, separate from the root
        // source kept as Gongzhusouds, so the two clips can sound at the same time.
        c.Emptyobj = Obj("Emptyobj", root.transform, typeof(AudioSource));
        c.souds = c.Emptyobj.GetComponent<AudioSource>();
        c.souds.clip = Clip("bianshen_xiaoguo");
        c.ChangeEffect = Particles("ChangeEffect", c.Emptyobj.transform);
        c.Gongzhusouds = root.GetComponent<AudioSource>();
        // Select keeps the listed order, so clip[0] is tingbuqing and clip[6] is bianshen.
        c.clip = new[] { "tingbuqing", "wohui", "nihao", "tiaowu", "haode", "budong", "bianshen" }.Select(Clip).ToArray();
        // Resources.Load gives null when no GUISkin exists at that path.
        c.skin = Resources.Load<GUISkin>("UIImage/TooleGUISkin");
        // A blank 4 by 4 texture named huatong is made in code instead of loaded.
        c.huatongTexture = new Texture2D(4, 4) { name = "huatong" };
        return root;
    }

}
