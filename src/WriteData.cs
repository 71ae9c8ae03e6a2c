using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Quote payload for one scheme: the scheme and room GUIDs, image URLs, discount text and the
/// detailed item list.
/// </summary>
public class WriteData
    {
        public string soulutionGUID { get; set; }
        public string GUID { get; set; }
        public string ImageUrl { get; set; }
        public string SmallImageUrl { get; set; }
        /// <summary>
        /// 详细列表物品
        /// </summary>
        public List<DetailsInfo> info { get; set; }
        /// <summary>
        /// The discount is carried as a string, so any parsing or formatting is left to whoever
        /// reads it.
        /// </summary>
        public string disCount { get; set; }
        /// <summary>
        /// 大方案默认的区域GUID
        /// </summary>
        public string DefaultRoomGuid { get; set; }
    }

    /// <summary>
    /// One quoted item. Price and modifyPrice are kept apart so the unit price and the changed
    /// price can be shown side by side.
    /// </summary>
    public class DetailsInfo
    {
        /// <summary>
        /// 物品ID
        /// </summary>
        public string ID { get; set; }
        /// <summary>
        /// 物品名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 规格
        /// </summary>
        public string GuiGe { get; set; }
        /// <summary>
        /// 图片地址
        /// </summary>
        public string imageurl { get; set; }
        /// <summary>
        /// 数量
        /// </summary>
        public int count { get; set; }
        /// <summary>
        /// 单位
        /// </summary>
        public string unit { get; set; }

        /// <summary>
        /// 单价
        /// </summary>
        public double price { get; set; }

        /// <summary>
        /// 修改后的价格
        /// </summary>
        public double modifyPrice { get; set; }
        /// <summary>
        /// 描述
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// 商品所在区域
        /// </summary>
        public string RoomGUID { get; set; }

        /// <summary>
        /// 商品所在区域名
        /// </summary>
        public string RoomName { get; set; }

        /// <summary>
        /// 子商品在当前方案ID
        /// </summary>
        public string PriceID { get; set; }
        /// <summary>
        /// 方案ID
        /// </summary>
        public string SolutionGuid { get; set; }

        /// <summary>
        /// 厂商ID
        /// </summary>
        public int CompanyID { get; set; }
        /// <summary>
        /// 厂商名字
        /// </summary>
        public string CompanyName { get; set; }
    }
