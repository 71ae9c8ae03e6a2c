using Newtonsoft.Json;

/// <summary>
/// SunDto消息体
/// </summary>
public class SunDto
{
    /// <summary>
    /// 克隆方法
    /// </summary>
    /// <returns></returns>
    public SunDto Clone()
    {
        // Memberwise copy. Every member here is a value type or string, so the copy is independent
        // of the source.
        return (SunDto)this.MemberwiseClone();
    }
    /// <summary>
    /// guid
    /// </summary>
    public string GUID { get; set; }

    /// <summary>
    /// 开关
    /// </summary>
    public bool isOpen { get; set; }

    /// <summary>
    /// 冬天还是夏天
    /// </summary>
    public int status { get; set; }

    /// <summary>
    /// 太阳方向偏向
    /// </summary>
    public double angle { get; set; }
    /// <summary>
    /// 指向的xyz 点坐标早 天空球点上
    /// </summary>
    public string coordinate { get; set; }

    /// <summary>
    /// 离地面高度  为负数的时候表示 太阳是绕着地球转 为零的时候表示 太阳和地球是近距离的可见太阳 为正数的时候 表示太阳在天空球上 不可达距离
    /// </summary>
    public double marginFloor { get; set; }
    /// <summary>
    /// 明暗度调整范围0-1
    /// </summary>
    public int waiJing { get; set; }

    /// <summary>
    /// 太阳光能量大小
    /// </summary>
    public double SunBrightness { get; set; }

    /// <summary>
    /// 【太阳】是不是定向
    /// </summary>
    public bool isTargetDirectionalSun { get; set; }

    /// <summary>
    /// 当前布局是不是映射到实景【true 实景】【false 虚景】
    /// </summary>
    public bool IsHome { get; set; }



    /// <summary>
    /// 天空球即“环境光照”需要的文件名
    /// </summary>
    public string rpsFileName { get; set; }

    /// <summary>
    /// The colour channels r, g and b are stored as doubles. No range is enforced here.
    /// </summary>
    public double r { get; set; }

    public double g { get; set; }

    public double b { get; set; }

    /// <summary>
    /// 天空球当前阳光角度下需要用到几个 -_sky.jpg 文件
    /// </summary>
    public int kNum { get; set; }

    /// <summary>
    /// 太阳的类型 定向 和 点光
    /// </summary>
    public int SunType { get; set; }

    /// <summary>
    /// Flag stored with the sun settings. No behaviour for it is defined in these files.
    /// </summary>
    public bool isAutoSet { get; set; }

    /// <summary>
    /// 曝光度
    /// </summary>
    public float E { get; set; }
  
}
