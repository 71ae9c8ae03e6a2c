/// <summary>
/// DeleteStatus/State value of a deleted item.
/// </summary>
public enum DeleteState
{
    Delete = 1,
}
