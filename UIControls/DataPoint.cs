/*
 * Holds one value keyed by Key with a text label; the parameterless constructor starts Value at
 * zero and DisplayLabel empty, leaving Key null.
 */
using System.Windows.Forms;

namespace UIControls
{
    public class DataPoint
    {
        public DataPoint()
        {
            this.Value = 0;
            this.DisplayLabel = "";
        }
        public DataPoint(string key, double value, string label)
        {
            this.Key = key;
            this.Value = value;
            this.DisplayLabel = label;
        }
        public double Value { get; set; }
        public string DisplayLabel { get; set; }
        public string Key { get; set; }
    }
}
