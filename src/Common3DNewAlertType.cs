/// <summary>
/// Status values of CSencesController.fnNewAlertCommonToast3DToIOS, cast to int.
/// </summary>
public enum Common3DNewAlertType
{
    show3DAlertToast = 0,
}
