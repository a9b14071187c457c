/*
 * Holds one color entry: its code and name plus optional R, G and B components.
 */
namespace ALSARIX.Model
{
    using System;

    [Serializable]
    public class ColorCode
    {
        public int ID { get; set; }
        public string ColorCoded { get; set; }
        public string ColorName { get; set; }
        public int? R { get; set; }
        public int? G { get; set; }
        public int? B { get; set; }
    }
}
