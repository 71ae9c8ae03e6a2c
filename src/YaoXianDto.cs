using UnityEngine;



/// <summary>
/// 腰线数据
/// </summary>
public class YaoXianDto
{
    /// <summary>
    /// 主guid
    /// </summary>
    public string GUID { get; set; }
    /// <summary>
    /// 腰线所属房间GUID
    /// </summary>
    public string RoomGUID { get; set; }
    /// <summary>
    /// 腰线所属墙GUID
    /// </summary>
    public string WallGUID { get; set; }
    /// <summary>
    /// 腰线所属墙的meshname
    /// </summary>
    public string WallMeshName { get; set; }
    /// <summary>
    /// 腰线宽度
    /// </summary>
    public double Width { get; set; }
    /// <summary>
    /// 腰线离地高度
    /// </summary>
    public double MarginFloor { get; set; }
    /// <summary>
    /// 删除状态
    /// </summary>
    public int DeleteStatus { get; set; }
    /// <summary>
    /// 同时开始取消编辑的组GUID
    /// </summary>
    public string MyGroupGUID { get; set; }
    /// <summary>
    /// 腰线贴图
    /// </summary>
    public MyTextureDto YaoXianTex = new MyTextureDto();
    /// <summary>
    /// 墙面
    /// </summary>
    public MyTextureDto WallTex = new MyTextureDto();

    /// <summary>
    /// 克隆方法
    /// </summary>
    /// <returns></returns>
    public YaoXianDto Clone()
    {
        // Both textures are copied onto the returned copy after the memberwise copy, so this instance
        // keeps its own texture objects. A null texture here throws.
        YaoXianDto copy = (YaoXianDto)this.MemberwiseClone();
        copy.YaoXianTex = YaoXianTex.Clone();
        copy.WallTex = WallTex.Clone();
        return copy;
    }

}
