/// <summary>
/// 产品组合数据格式（泛指方案编辑的产品显示信息）
/// </summary>

public class HouseGroupProduct
{
    public string GUID { get; set; }
    public string HouseLayoutGUID { get; set; }
    /// <summary>
    /// Products, coordinate and the size fields are stored as strings and parsed by their readers.
    /// </summary>
    public string Products { get; set; }
    public string ParentGUID { get; set; }
    public int Level { get; set; }
    public string key { get; set; }

    /// <summary>
    /// 角度坐标信息
    /// </summary>
    public double angel { get; set; }
    public string coordinate { get; set; }

    /// <summary>
    /// 用于存储模型翻转状态，数据是-1_1_1
    /// </summary>
    public string FlipStatus { get; set; }

    /// <summary>
    /// 真实的大小
    /// </summary>
    public string realSize { get; set; }

    /// <summary>
    /// 模型原始的宽高深数据
    /// </summary>
    public string angleZeroSize { get; set; }

    public int DeleteStatus { set; get; }
    /// <summary>
    /// 新增代表当前组添加进哪个户型
    /// </summary>
    public string RoomDtoGUID { get; set; }

    /// <summary>
    /// 产品的收藏夹标记
    /// </summary>
    public string FavoriteGroupGUID { get; set; }
    /// <summary>
    /// 门窗洞，踢脚线的值
    /// </summary>
    public double marginFloor { get; set; }


    /// <summary>
    /// 椅子阵列大小
    /// </summary>
    public ChairArrayMessage ChairArraymsg { get; set; }


    public bool AutoAttract { get; set; }

    /// <summary>
    /// 克隆自身
    /// </summary>
    /// <returns></returns>
    public HouseGroupProduct Clone()
    {
        // MemberwiseClone shares reference fields, so the chair array is copied separately to keep
        // edits off the original.
        var clone = (HouseGroupProduct)this.MemberwiseClone();
        if (this.ChairArraymsg != null)
            clone.ChairArraymsg = this.ChairArraymsg.Clone();

        return clone;
    }

}
