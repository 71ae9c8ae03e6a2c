namespace GaiaDrawingEnginee
{
    /// <summary>
    /// ProgramData.DisplayType values: 1 the decorating (room shown) state after drawing.
    /// </summary>
    public enum ProgramShowType
    {
        ShowRoom = 1,
    }
}
