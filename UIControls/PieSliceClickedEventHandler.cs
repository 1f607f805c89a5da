namespace UIControls
{
    /// <summary>
    /// Raised with the Key of the slice that was double-clicked.
    /// </summary>
    public delegate void PieSliceClickedEventHandler(string key);
}
