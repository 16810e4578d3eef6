namespace GoogleMobileAds.Api
{
    /// <summary>
    /// An ad request's declared gender for the purpose of serving personalized ads. For more
    /// information see: https://support.google.com/dfp_premium/answer/7341722
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Gender unknown.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Gender male.
        /// </summary>
        Male = 1,

        /// <summary>
        /// Gender female.
        /// </summary>
        Female = 2
    };
}
