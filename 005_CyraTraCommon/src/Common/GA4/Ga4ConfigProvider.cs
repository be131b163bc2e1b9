/*
 * Reads the GA4 measurement ID and API secret from an optional ga4settings.json in the application
 * base directory. Each property falls back to its built-in constant when the key is missing, empty
 * or whitespace, so callers always get a non-empty string.
 */
using Microsoft.Extensions.Configuration;

namespace CyraTra.Common.Common.GA4;

internal static class Ga4ConfigProvider
{
    private const string DefaultApiSecret = "YOUR_GA4_API_SECRET";
    private const string DefaultMeasurementId = "YOUR_GA4_MEASUREMENT_ID";
    private static readonly IConfigurationRoot _configuration;

    static Ga4ConfigProvider()
    {
        // Built once per process. Because the file is optional, a missing file gives empty
        // configuration rather than an error, and reloadOnChange lets later reads see edits.
        _configuration = new ConfigurationBuilder()
            .SetBasePath(AppContext.BaseDirectory)
            .AddJsonFile("ga4settings.json", optional: true, reloadOnChange: true)
            .Build();
    }

    public static string MeasurementId
    {
        get
        {
            // The colon-separated key reads property MeasurementId inside a top-level GA4 object.
            var measurementId = _configuration["GA4:MeasurementId"];
            if (!string.IsNullOrWhiteSpace(measurementId))
            {
                return measurementId;
            }

            return DefaultMeasurementId;
        }
    }

    public static string ApiSecret
    {
        get
        {
            var apiSecret = _configuration["GA4:ApiSecret"];
            if (!string.IsNullOrWhiteSpace(apiSecret))
            {
                return apiSecret;
            }

            return DefaultApiSecret;
        }
    }
}
