namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represents the different native ad types.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// The custom template native ad type
        /// </summary>
        CustomTemplate = 0,
    }
}  // namespace GoogleMobileAds.Api
