namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represents gender used for ads targeting.
    /// </summary>
    public enum Gender
    {
        Unknown = 0,
        Male = 1,
        Female = 2
    };
}
