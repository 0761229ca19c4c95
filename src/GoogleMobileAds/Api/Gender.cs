namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Gender specification for advertising requests.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Gender not specified.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Specifies an audience of male users.
        /// </summary>
        Male = 1,

        /// <summary>
        /// Specifies an audience of female users.
        /// </summary>
        Female = 2
    }
}
