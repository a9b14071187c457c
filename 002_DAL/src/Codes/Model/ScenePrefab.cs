/*
 * Holds one ScenePrefab row: names, prefab path and audio, plus an int loop flag.
 */
namespace ALSARIX.Model
{
    using System;

    [Serializable]
    public class ScenePrefab
    {
        public string TargetName { get; set; }
        public string PrefabUrl { get; set; }
        public string PrefabName { get; set; }
        public string PrefabAudio { get; set; }
        public int AudioIsLoop { get; set; }
    }
}
