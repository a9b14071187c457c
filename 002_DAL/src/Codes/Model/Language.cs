/*
 * Holds one text entry: a nullable ID, a Tips field and one string per language, plus two
 * Preparation fields.
 */
namespace ALSARIX.Model
{
    using System;

    [Serializable]
    public class Language
    {
        public int? ID { get; set; }
        public string Tips { get; set; }
        public string Chinese { get; set; }
        public string English { get; set; }
        public string TChinese { get; set; }
        public string Korean { get; set; }
        public string Spanish { get; set; }
        public string Portuguese { get; set; }
        public string Japanese { get; set; }
        public string German { get; set; }
        public string Arabic { get; set; }
        public string Preparation1 { get; set; }
        public string Preparation2 { get; set; }
    }
}
