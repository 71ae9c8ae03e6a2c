using UnityEngine;



/// <summary>
/// 墙上小物品画框等用户自己的添加
/// </summary>
public class RoomWallUserCustomImage
{
    /// <summary>
    /// 数据库int型自增加
    /// </summary>
    public string id { get; set; }
    /// <summary>
    /// guid
    /// </summary>
    public string gUID { get; set; }
    /// <summary>
    /// 图片Guid
    /// </summary>
    public string ImageGUID { get; set; }
    /// <summary>
    /// 墙guid
    /// </summary>
    public string WallGUID { get; set; }
    /// <summary>
    /// 所属mesh的名称
    /// </summary>
    public string WallMeshName { get; set; }
    /// <summary>
    /// Free-form category string. These files set no rule for its values.
    /// </summary>
    public string BelongCategory { get; set; }

    /// <summary>
    /// 画框、
    /// </summary>
    public double Width { get; set; }

    public double Height { get; set; }
    //这个表示：图形（画框）显示的方式
    public CustomImageType ShowType { get; set; }

    /// <summary>
    /// Integer state kept with the image. Its meaning is not defined in these files.
    /// </summary>
    public int State { get; set; }
    /// <summary>
    /// 底边中心点坐标值 xyz
    /// </summary>
    public string coordinate { get; set; }
    /// <summary>
    /// 图片guid对应的网址
    /// </summary>
    public MyTextureDto MyTex { get; set; }


    /// <summary>
    /// 克隆方法
    /// </summary>
    /// <returns></returns>
    public RoomWallUserCustomImage Clone()
    {
        // The texture is copied onto the memberwise copy, so the copy and this instance
        // do not share it. A null MyTex stays null in both.
        RoomWallUserCustomImage copy = (RoomWallUserCustomImage)this.MemberwiseClone();
        if (MyTex != null)
        {
            copy.MyTex = MyTex.Clone();
        }
        return copy;
    }
}
