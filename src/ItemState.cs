/// <summary>
/// DeleteStatus value of an item that is shown.
/// </summary>
public static class ItemState
{
    public const int NORMAL = 0;
}
