/*
 * Groups the plugin's fixed settings as public constants: a licence module id, error-reporting and
 * log endpoints, release data, and project, source, plugin and type names. Because they are const,
 * other assemblies that use them keep their own copy, so changing one needs those assemblies
 * rebuilt.
 */
namespace ConfigManager
{
  public static class Ci
  {
    public const int PluginLicenseModuleId = 21016318;

    public const string SentryDsn = "https://SENTRY_PUBLIC_KEY@sentry.example/80";

    public const string ElkUrl = "https://elk.example";

    public const string ReleaseVersion = "1.1.0.473674010";

    public const string ReleaseType = "prod";

    public const string ProjectName = "iiko-AutoClosing";

    public const string SourceName = "plugin";

    public const string PluginName = "AutoClosingPlugin";

    public const string IikoUserPin = "USER_PIN";

    public const string AutoClosingTypesName = "AutoClosing";
  }
}
