namespace GaiaDrawingEnginee
{
    /// <summary>
    /// ProgramData.ProviderVersion values: 2 the precise-drawing (engine data) version.
    /// </summary>
    public enum ProvidersVersion
    {
        IPhaseVersion = 2,
    }
}
