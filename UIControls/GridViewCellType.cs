namespace UIControls
{
    /// <summary>
    /// The kind of cell a grid column described by ColumnBuildInfo holds.
    /// </summary>
    public enum GridViewCellType
    {
        TextBox
    }
}
