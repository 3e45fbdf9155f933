/// <summary>
/// Build information of the app.
/// </summary>
public static class Common
{
    //the app's version name, as the store shows it
    public const string BundleVersion = "1.0";
}
