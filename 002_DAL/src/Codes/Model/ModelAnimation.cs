/*
 * Holds one animation entry for a model: names, a changed animation and audio, and nullable flags.
 */
namespace ALSARIX.Model
{
    using System;

    [Serializable]
    public class ModelAnimation
    {
        public int ID { get; set; }
        public string ModelName { get; set; }
        public string AnimationName { get; set; }
        public string ChangAnimationName { get; set; }
        public int? IsChangeAudio { get; set; }
        public string ChangAudioName { get; set; }
        public int? AudioIsLoop { get; set; }
    }
}
