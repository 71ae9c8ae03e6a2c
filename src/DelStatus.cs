/// <summary>
/// DeleteStatus values of the plan's DTOs: 0 shown, 1 deleted.
/// </summary>
public enum DelStatus
{
    NotDel = 0,
    hasDel = 1,
}
