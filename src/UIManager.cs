/*
 * Enum naming the app's UI screens, and an interface each screen implements to initialize, open,
 * close and report a boolean state.
 */
using UnityEngine;

public enum ForUITypeEnum
{
    PackageInterface,
    D2DesignerInterface,
    D3DesignerInterface,
    CustomizedDroppedCeilingInterface,
    CustomizedStylingWallInterface,
    RenderingInterface,
    ChangingRenderingLightInterface,
    ChangingRenderingPanoInterface,
    BoundaryLinePopWindowInterface,
    BuingRenderCoinInterface,
    DownloadingMaterialInterface,
    CustomerManagerInterface,
    CustomerSolutionsInterface,
    RenderImageInterface,
    SharingToGetRenderCoinPopWindowInterface,
    D2ExactDesignerInterface,
    D3ExactDesignerInterface,
    D2FreeDesignerInterface,
    D3FreeDesignerInterface,
    LinMoAdjustDiTuInterface,
    /// <summary>
    /// Set to -1 so it stays apart from the 0 to 19 the other members take by position.
    /// </summary>
    HistoryDataDefaultInterface = -1,
}

public interface UIInterface
{
    void Initialize();
    bool State { get; }
    void Open();
    void Close();
}
