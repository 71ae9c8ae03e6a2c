/// <summary>
/// DeleteStatus values of the plan's DTOs: 0 shown, 1 deleted.
/// </summary>
public enum DeleteStatus
{
    NoDelete = 0,
    _NoDelete = NoDelete,
    ShowToCustomer = NoDelete,
    IsDelete = 1,
    _IsDeleted = IsDelete,
    Deleted = IsDelete,
}
