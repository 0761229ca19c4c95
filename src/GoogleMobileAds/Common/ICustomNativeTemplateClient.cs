namespace GoogleMobileAds.Common
{
    using System.Collections.Generic;

    // This interface exposes available public methods of CustomNativeTemplateClient for tests.
    internal interface ICustomNativeTemplateClient
    {
        // Gets the template id of the ad.
        string GetTemplateId();

        // Gets the image asset associated with the key argument.
        byte[] GetImageByteArray(string key);

        // Gets the set of available string asset names.
        List<string> GetAvailableAssetNames();

        // Gets the string asset with the given key.
        string GetText(string key);

        // Performs the click action.
        void PerformClick(string assetName);

        // Records an impression represented by this ad object.
        void RecordImpression();
    }
}
