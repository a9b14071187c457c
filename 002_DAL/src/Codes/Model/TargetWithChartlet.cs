/*
 * Pairs a target name with a chartlet name.
 */
namespace ALSARIX.Model
{
    using System;

    [Serializable]
    public class TargetWithChartlet
    {
        public string TargetName { get; set; }
        public string ChartletName { get; set; }
    }
}
