namespace UIControls
{
    /// <summary>
    /// The input controls a RowFilter builds; Unknown builds only its checkbox.
    /// </summary>
    public enum FilterControlType
    {
        Unknown,
        Integer,
        Decimal,
        Text,
        Date,
        MultiSelectList
    }
}
