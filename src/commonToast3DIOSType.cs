/// <summary>
/// Status values of CSencesController.fnNewAlertCommonToast3DToIOS: 1 success, 0 failure.
/// </summary>
public static class commonToast3DIOSType
{
    public const int NO = 0;
    public const int YES = 1;
}
