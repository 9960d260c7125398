// Stand-in for the ad plugin: there is no ad service here. The plugin reports itself initialised and
// gives plain placeholder store addresses; it shows no ads and sells nothing.
public static class PluginsInitialization
{
    public static bool isPluginInitialized = true;
}

public class ConsoliAds
{
    public static ConsoliAds Instance { get; } = new ConsoliAds();
    public string RateUsURL() => "https://play.google.com/store/apps/details?id=com.example.rateus";
    public string MoreFunURL() => "https://play.google.com/store/apps/details?id=com.example.moreapps";
}
