namespace UIControls
{
    public enum IntellisenseItemIconTypes
    {
        Blank,
        Column,
        Literal,
        Variable
    }

    /// <summary>
    /// One completion entry: Text is shown, Value is inserted (bind ValueMember to "Value").
    /// </summary>
    public class IntellisenseBoxItem
    {
        public IntellisenseBoxItem(string text, string value, IntellisenseItemIconTypes iconType)
        {
            Text = text;
            Value = value;
            IconType = iconType;
        }

        public string Text { get; set; }
        public string Value { get; set; }
        public IntellisenseItemIconTypes IconType { get; set; }

        public override string ToString()
        {
            return Text;
        }
    }
}
