// The model prefabs of the pages, as the host registers them under the paths the database names (Prefabs/<page>).
using UnityEngine;

public static partial class Example
{
    static GameObject Spire() { GameObject root = Obj("spire", null); Model("body", root.transform, "spire_tex"); return root; }
    static GameObject Airport() { GameObject root = Obj("Plane", null); Model("body", root.transform, "Plane_tex"); return root; }
    static GameObject AppleCat() { GameObject root = Obj("AppleCat", null); Model("body", root.transform, "applecat_tex"); return root; }
    static GameObject Traffic() { GameObject root = Obj("TrafficLights", null); Model("body", root.transform, "traffic_tex"); return root; }
    static GameObject Basketball() { GameObject root = Obj("Basketball", null); Model("body", root.transform, "basketball_tex"); return root; }
    static GameObject Hetang() { GameObject root = Obj("Hetang", null); Model("body", root.transform, "hetang_tex"); return root; }
    static GameObject Butterfly() { GameObject root = Obj("Butterfly", null); Model("body", root.transform, "butterfly_tex"); return root; }
    static GameObject Fairy() { GameObject root = Obj("LittleFairy", null); Model("body", root.transform, "fairy_tex"); return root; }
    static GameObject Sunflower() { GameObject root = Obj("SunFlower", null); Model("body", root.transform, "sunflower_tex"); return root; }
    static GameObject Yongmei() { GameObject root = Obj("Yongmei", null); Model("body", root.transform, "yongmei_tex"); return root; }
    static GameObject Aquarium() { GameObject root = Obj("Aquarium", null); Model("body", root.transform, "aquarium_tex"); return root; }
    static GameObject Magician() { GameObject root = Obj("Magician", null); Model("body", root.transform, "magician_tex"); return root; }
    static GameObject Yueqi() { GameObject root = Obj("Yueqi", null); Model("body", root.transform, "yueqi_tex"); return root; }
    static GameObject Race() { GameObject root = Obj("Car", null); Model("body", root.transform, "race_tex"); return root; }
    static GameObject Firedragon() { GameObject root = Obj("Firedragon", null); Model("body", root.transform, "firedragon_tex"); return root; }
    static GameObject Pterosaur() { GameObject root = Obj("Pterosaur", null); Model("body", root.transform, "pterosaur_tex"); return root; }
}
