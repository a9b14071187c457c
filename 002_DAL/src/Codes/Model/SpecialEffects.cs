/*
 * Holds one SpecialEffects row: model, animation and effect names, int flags and a decimal delay.
 */
namespace ALSARIX.Model
{
    using System;

    [Serializable]
    public class SpecialEffects
    {
        public string ModelName { get; set; }
        public string AnimationName { get; set; }
        public string EffectName { get; set; }
        public int IsPlay { get; set; }
        public int IsLoop { get; set; }
        public decimal DelayTime { get; set; }
    }
}
