namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represents the location of an ad when placed in a view hierarchy.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Ad is placed at the top, centered horizontally.
        /// </summary>
        Top = 0,

        /// <summary>
        /// Ad is placed at the bottom, centered horizontally.
        /// </summary>
        Bottom = 1,

        /// <summary>
        /// Ad is placed in the upper-left corner.
        /// </summary>
        TopLeft = 2,

        /// <summary>
        /// Ad is placed in the upper-right corner.
        /// </summary>
        TopRight = 3,

        /// <summary>
        /// Ad is placed in the lower-left corner.
        /// </summary>
        BottomLeft = 4,

        /// <summary>
        /// Ad is placed in the lower-right corner.
        /// </summary>
        BottomRight = 5,

        /// <summary>
        /// Ad is centered on the screen.
        /// </summary>
        Center = 6
    }
}
