namespace DilitechUnityShare
{
    /// <summary>
    /// Catalogue category IDs the lighting pass treats specially. GLASS is the glass partition
    /// category (22290) and CABINET the cabinet category (22260, ProduceSortList's
    /// defaultGuiZaoNiChanPin); the program names no ID for open glass or bathroom cabinets, so
    /// those two hold values no category has.
    /// </summary>
    public enum ProductCategoryV2
    {
        GLASS = 22290,
        CABINET = 22260,
        NOSHOW_OPENGLASS = -1,
        BATHROOM_CABINET = -2,
    }
}
