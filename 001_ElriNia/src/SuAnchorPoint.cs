namespace ElriNia
{
    /// <summary>
    /// The nine anchor points of a box, as StAnchorPointBox.Get returns them.
    /// </summary>
    public enum SuAnchorPoint
    {
        TopLeft,
        TopCenter,
        TopRight,
        CenterLeft,
        Center,
        CenterRight,
        BottomLeft,
        BottomCenter,
        BottomRight
    }
}
