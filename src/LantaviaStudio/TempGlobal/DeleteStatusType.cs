namespace LantaviaStudio.TempGlobal
{
    /// <summary>
    /// Values of a plan item's DeleteStatus: is删除 marks a deleted one.
    /// </summary>
    public enum DeleteStatusType
    {
        is删除 = 1,
    }
}
