namespace GaiaDrawingEnginee
{
    /// <summary>
    /// ProgramData.ProviderType values: 2 plans whose data comes from the drawing engine.
    /// </summary>
    public enum ProvidersType
    {
        GaiaPlatformData = 2,
    }
}
