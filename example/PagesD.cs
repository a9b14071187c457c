// The model prefabs of the pages, as the host registers them under the paths the database names (Prefabs/<page>).
using UnityEngine;

public static partial class Example
{
    static GameObject Magician() { GameObject root = Obj("Magician", null); Model("body", root.transform, "magician_tex"); return root; }
    static GameObject Yueqi() { GameObject root = Obj("Yueqi", null); Model("body", root.transform, "yueqi_tex"); return root; }
    static GameObject Race() { GameObject root = Obj("Car", null); Model("body", root.transform, "race_tex"); return root; }
}
