namespace GaiaDrawingEnginee
{
    /// <summary>
    /// ProgramData.ProviderType values for products: 1 the standard (non-engine) provider, whose
    /// 2D/3D logic engine plans reuse once drawn.
    /// </summary>
    public enum ProductProviderType
    {
        TaldalixUselessData = 1,
    }
}
