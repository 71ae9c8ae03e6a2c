using UnityEngine;
using System.Collections.Generic;

public class GetRenderConfigReponseData : defaultData 
{
    public RenderConfigReponseData Result { get; set; }

    /// <summary>
    /// Render sizes and outside scenes offered to the user.
    /// </summary>
    public class RenderConfigReponseData
    {
        /// <summary>
        /// 渲染图片的尺寸列表信息集合
        /// </summary>
        public List<RenderImageScale> ImageScale { get; set; }

        /// <summary>
        /// 渲染图片的外景列表信息集合
        /// </summary>
        public List<RenderOutsideImage> OutsideImage { get; set; }

    }

    public class RenderImageScale
    {
        /// <summary>
        /// 显示名称
        /// </summary>
        public string DisplayName { get; set; }
        /// <summary>
        ///     渲染类型[1：照片级渲染，3：全景渲染，4：默认全景渲染，6：高清秒渲]
        /// </summary>
        public int Type { get; set; }
        /// <summary>
        /// id
        /// </summary>
        public int ID { get; set; }
        /// <summary>
        /// 分辨率数组
        /// </summary>
        public List<RenderImageResolution> Resolution { get; set; }

        /// <summary>
        /// One selectable resolution with its coin cost and free count.
        /// </summary>
        public class RenderImageResolution
        {
            /// <summary>
            /// id
            /// </summary>
            public int ID { get; set; }
            /// <summary>
            /// 显示名称
            /// </summary>
            public string DisplayName { get; set; }
            /// <summary>
            /// 宽度
            /// </summary>
            public int Width { get; set; }
            /// <summary>
            /// 高度
            /// </summary>
            public int Height { get; set; }
            /// <summary>
            /// 花费金额
            /// </summary>
            public double Coin { get; set; }
            /// <summary>
            /// 渲染类型[1：照片级渲染，3：全景渲染，4：默认全景渲染，6：高清秒渲，7：1+1渲染]
            /// </summary>
            public int ImageType { get; set; }
            /// <summary>
            /// 免费次数
            /// </summary>
            public int FreeImageNum { get; set; }
        }
    }

    public class RenderOutsideImage
    {
        /// <summary>
        /// 显示名称
        /// </summary>
        public string DisplayName { get; set; }
        /// <summary>
        /// ＩＤ
        /// </summary>
        public int ID { get; set; }
        /// <summary>
        /// 按钮图片Ｕｒｌ
        /// </summary>
        public string ButtonImageURL { get; set; }

        /// <summary>
        /// 室内场景默认亮度
        /// </summary>
        public double DefaultBrightness { get; set; }
    }
}
