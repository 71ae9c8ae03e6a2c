/// <summary>
/// One product line of a quotation, tied to a room and a solution by GUID strings, with product
/// identity, count, list and modified prices, discount, free flag, image data and brand, plus two
/// fields set locally on the device.
/// </summary>
public class DetailsData
{
    public string ImageKey { get; set; }


    //本机新增的字段
    public string ProductImageLocalPath{get;set;}

    //本机新增的字段  判断该产品是通过什么途径添加的
    public int ProductAddedType { get; set; }


    public string RoomGUID { get; set; }


    public string SolutionGUID { get; set; }


    public bool IsCustomizedImage { get; set; }


    public int PriceID { get; set; }


    public int ProductID { get; set; }


    public string ProductName { get; set; }


    public string ProductSpecification { get; set; }


    public string ProductMaterialDescription { get; set; }


    public string ProductUnit { get; set; }


    /// <summary>
    /// Integer count, so fractional quantities cannot be stored.
    /// </summary>
    public int ProductCount { get; set; }


    public double Price { get; set; }


    public double ModifiedPrice { get; set; }


    /// <summary>
    /// Nullable amount, so null means no value was supplied, which differs from zero.
    /// </summary>
    public double? FormulaModifiledAmount { get; set; }


    public bool IsFree { get; set; }


    public string ProductImageUrl { get; set; }


    public string RoomName { get; set; }

    public int Sort { get; set; }


    public int DisplayCategoryID { get; set; }


    public double? PriceDiscount { get; set; }


    public int productCompanyID { get; set; }


    public string BrandName { get; set; }
}
