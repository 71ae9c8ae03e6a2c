// Stands in for NGUI's Localization: the chosen language; no language table is loaded, so none is known.
public static class Localization
{
    public static string[] knownLanguages
    {
        get { return null; }
    }

    public static string language { get; set; } = "English";
}
