/// <summary>
/// Build index of the scene holding the customer centre ("Scene_Personal").
/// </summary>
public static class CustomerCenterType
{
    public const int cusomerIndex = 0;
}
