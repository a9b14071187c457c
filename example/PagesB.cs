// The model prefabs of the pages, as the host registers them under the paths the database names (Prefabs/<page>).
using UnityEngine;

public static partial class Example
{
    static GameObject Traffic() { GameObject root = Obj("TrafficLights", null); Model("body", root.transform, "traffic_tex"); return root; }
    static GameObject Basketball() { GameObject root = Obj("Basketball", null); Model("body", root.transform, "basketball_tex"); return root; }
    static GameObject Hetang() { GameObject root = Obj("Hetang", null); Model("body", root.transform, "hetang_tex"); return root; }

    static void Game03()
    {
        new GameObject("03Game").AddComponent<UI>();
    }
}
