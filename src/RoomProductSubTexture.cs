/// <summary>
/// 当时在下载产品的时候，有些产品只需要进行双向贴图或者翻转贴图的操作的数据记录
/// </summary>
public class RoomProductSubTexture
{
   //主Guid
   public string gUID { get; set; }
   /// <summary>
   /// Tiling and offset below are kept as separate X and Y doubles, so this class uses no Unity
   /// types.
   /// </summary>
   public string subName { get; set; }//标记 subTexture 是属于哪一个贴图的数据 比如：A 股 C 
   public string roomProductGUID { get; set; }
   public string roomGUID { get; set; }
   public int myLayer { get; set; }
   public string productID { get; set; }
   public int categoryID { get; set; }
   public string productPriceID { get; set; }
   public double price { get; set; }
   public string originalSize { get; set; }
   public string realSize { get; set; }
   public int DeleteStatus { get; set; }
   public string ModelID { get; set; }
   public string MakeupID { get; set; }
   public double TexTilingX { get; set; }
   public double TexTilingY { get; set; }
   public double TexOffsetX { get; set; }
   public double TexOffsetY { get; set; }
   public string ChangeColorGUID { get; set; }
   public string GuiZaoNiTuAnImageURL { get; set; }
   public bool isPuMan { get; set; }




   /// <summary>
   /// MemberwiseClone gives a shallow copy, but every member here is a string, number or bool.
   /// Strings cannot be changed in place, so the copy shares no mutable state with this instance.
   /// </summary>
   public RoomProductSubTexture Clone()
   {
       return (RoomProductSubTexture)this.MemberwiseClone();
   }
}
