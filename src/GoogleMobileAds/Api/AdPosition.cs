namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represents the ad positions for banner ads.
    /// </summary>
    public enum AdPosition
    {
        Top = 0,
        Bottom = 1,
        TopLeft = 2,
        TopRight = 3,
        BottomLeft = 4,
        BottomRight = 5
    };
}
