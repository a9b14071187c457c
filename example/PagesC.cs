// The model prefabs of the pages, as the host registers them under the paths the database names (Prefabs/<page>).
using UnityEngine;

public static partial class Example
{
    static GameObject Butterfly() { GameObject root = Obj("Butterfly", null); Model("body", root.transform, "butterfly_tex"); return root; }
    static GameObject Airport() { GameObject root = Obj("Plane", null); Model("body", root.transform, "Plane_tex"); return root; }
    static GameObject Sunflower() { GameObject root = Obj("SunFlower", null); Model("body", root.transform, "sunflower_tex"); return root; }
    static GameObject Yongmei() { GameObject root = Obj("Yongmei", null); Model("body", root.transform, "yongmei_tex"); return root; }
    static GameObject Aquarium() { GameObject root = Obj("Aquarium", null); Model("body", root.transform, "aquarium_tex"); return root; }
}
