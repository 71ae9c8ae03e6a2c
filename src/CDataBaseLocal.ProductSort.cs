/*
 * Reads product classification and model download data from a local database through one shared
 * command (dbCmd) and reader (reader) on the connection dbConn. Each public method lazily creates
 * dbCmd, sets its text and parameters, reads every row into plain objects or collections, then
 * closes the reader. fnGetProductSort first resolves a product's category, tries fixed category
 * IDs, and otherwise calls fnGetProductSortOnID, which maps a CategoryProperties label to a
 * ProduceSortList value. Because dbCmd and reader are shared fields, calls must run one at a time,
 * and each reader must be closed before the next ExecuteReader. Queries that take a list of IDs
 * build the IN clause as text through fnGetIDList.
 */
using System.Collections.Generic;
using System.Data;
using System.Globalization;

/// <summary>
/// 数据库
/// </summary>
public partial class CDataBaseLocal
{
    /// <summary>
    /// Replaces every parameter on the shared command with this one named parameter, so a query
    /// never sees parameters left over from an earlier call.
    /// </summary>
    private void fnSetQueryParameter(string strName, string value)
    {
        dbCmd.Parameters.Clear();
        IDbDataParameter parameter = dbCmd.CreateParameter();
        parameter.ParameterName = strName;
        // A null value is stored as an empty string, so the query runs with an empty match value
        // instead of a null parameter.
        parameter.Value = value ?? "";
        dbCmd.Parameters.Add(parameter);
    }

    /// <summary>
    /// Turns a comma-separated ID list into a list of integers written in invariant culture,
    /// because callers paste the result straight into SQL text. Each item is trimmed and has
    /// surrounding single or double quotes removed, and items that don't parse are dropped. For
    /// example, " 12,'7',abc, \"30\" " becomes "12,7,30".
    /// </summary>
    private static string fnGetIDList(string strIDs)
    {
        List<string> ids = new List<string>();
        if (!string.IsNullOrEmpty(strIDs))
        {
            foreach (string item in strIDs.Split(','))
            {
                long id;
                // Trimming whitespace, then quotes, then whitespace again lets items such as " '7'
                // " parse. NumberStyles.Integer still allows a leading sign, so "-5" is kept as
                // "-5".
                if (long.TryParse(item.Trim().Trim('\'', '"').Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out id))
                {
                    ids.Add(id.ToString(CultureInfo.InvariantCulture));
                }
            }
        }
        // A null, empty or fully invalid input gives an empty string.
        return string.Join(",", ids.ToArray());
    }

    /// <summary>
    /// 全屋定制分类（获取系统在线更新所有的基本的类型）
    /// </summary>
    public Dictionary<string, string> fnGetAllCategoryProperties()
    {
        // Builds a map from each Properties label to the CategoryID text of its row, which may
        // hold several comma-separated IDs.
        Dictionary<string, string> dicPattern = new Dictionary<string, string>();

        string strSQL = "select * from CategoryProperties";
        if (dbCmd == null)
        {
            dbCmd = dbConn.CreateCommand();
        }
        dbCmd.CommandText = strSQL;
        reader = dbCmd.ExecuteReader();
        while (reader.Read())
        {
            string properties = reader.GetString(reader.GetOrdinal("Properties"));
            string strCategoryID = reader.GetString(reader.GetOrdinal("CategoryID"));
            // Rows with an empty label or empty CategoryID are skipped, and when a label repeats,
            // only the first row read is kept.
            if (!string.IsNullOrEmpty(properties) && !string.IsNullOrEmpty(strCategoryID) && !dicPattern.ContainsKey(properties))
            {
                dicPattern.Add(properties, strCategoryID);
            }
        }
        reader.Close();
        return dicPattern;
    }

    /// <summary>
    /// Chooses a ProduceSortList value for a product in two stages: it checks a fixed set of
    /// category IDs here, then falls back to the CategoryProperties labels through
    /// fnGetProductSortOnID.
    /// </summary>
    public ProduceSortList fnGetProductSort(string strProductID)
    {
        // A null ID returns the common sort without touching the database.
        if (strProductID == null)
        {
            return ProduceSortList.defaultCommon;
        }

        string strSQL = "select categoryID from Products where Products.CategoryID is not null" +
                        " and Products.ID = @ProductID";
        if (dbCmd == null)
        {
            dbCmd = dbConn.CreateCommand();
        }
        fnSetQueryParameter("@ProductID", strProductID);
        dbCmd.CommandText = strSQL;
        reader = dbCmd.ExecuteReader();
        long intCateID = 0;
        // If several rows match, the last one read wins. If no row matches, intCateID stays 0 and
        // is passed on to the fallback as "0".
        while (reader.Read())
        {
            intCateID = reader.GetInt32(reader.GetOrdinal("CategoryID"));
        }
        reader.Close();
        dbCmd.Parameters.Clear();
        // The checks run in this order, so category 3315 takes priority over the product ID test
        // for "8888". That test compares the product ID, not the category. For example, a product
        // whose category is 7390 returns defaultSolriRel without a second query.
        if (intCateID.ToString().Equals("3315"))
        {
            return ProduceSortList.defaultWallDengID;
        }
        else if (strProductID == "8888")
        {
            return ProduceSortList.defaultZhengQiang;
        }
        else if (intCateID.ToString().Equals("7342"))
        {
            return ProduceSortList.defultYangTai;
        }
        else if (intCateID.ToString().Equals("3180"))
        {
            return ProduceSortList.defaultDiTanID;
        }
        else if (intCateID.ToString().Equals("7390"))
        {
            return ProduceSortList.defaultSolriRel;
        }
        else if (intCateID.ToString().Equals("7375"))
        {
            return ProduceSortList.defaultWallHole;
        }
        else if (intCateID.ToString().Equals("7392"))
        {
            return ProduceSortList.defaultYaoXian;
        }
        else if (intCateID.ToString().Equals("7391"))
        {
            return ProduceSortList.defaultBoDaXian;
        }
        else if (intCateID.ToString().Equals("22260"))
        {
            return ProduceSortList.defaultGuiZaoNiChanPin;
        }
        else if (intCateID.ToString().Equals("22270"))
        {
            return ProduceSortList.defaultGuiZaoNiSuCai;
        }
        else if (intCateID.ToString().Equals("22800"))
        {
            return ProduceSortList.defaultGuiZaoNiCaiZhi;
        }
        else if (intCateID.ToString().Equals("22180"))
        {
            return ProduceSortList.defaultDiTai;
        }
        else
        {
            // Every other category, including 0 when the product wasn't found, is looked up by its
            // label.
            return fnGetProductSortOnID(intCateID.ToString());
        }
    }

    /// <summary>
    /// The argument here is a category ID, even though the parameter is named strProductID. The
    /// method scans every CategoryProperties row for that ID and maps the row's Properties label to
    /// a sort.
    /// </summary>
    private ProduceSortList fnGetProductSortOnID(string strProductID)
    {

        string strSQL = "select * from CategoryProperties";
        if (dbCmd == null)
        {
            dbCmd = dbConn.CreateCommand();
        }
        dbCmd.CommandText = strSQL;
        reader = dbCmd.ExecuteReader();
        string result = "";
        // The break leaves only the inner loop, so scanning goes on through later rows, and the
        // last row whose list holds the ID decides the label. For example, with rows ("12,34", A)
        // and ("34", B), the ID "34" gives B.
        while (reader.Read())
        {
            string strOrdinal = reader.GetString(reader.GetOrdinal("CategoryID"));
            string[] values = strOrdinal.Split(',');
            for (int i = 0; i < values.Length; i++)
            {
                // This is an exact, ordinal string comparison with no trimming, so a list entry
                // written as " 34" does not match "34".
                if (string.Equals(strProductID, values[i]))
                {
                    result = reader.GetString(reader.GetOrdinal("Properties"));
                    break;
                }
            }
        }
        reader.Close();

        // An empty result, or a label with no case below, keeps the common sort.
        ProduceSortList sort = ProduceSortList.defaultCommon;

        switch (result)
        {
            case "墙壁":
                sort = ProduceSortList.default3DWallParentID;
                break;
            case "床品":
                sort = ProduceSortList.defaultBeddingID;
                break;
            case "床":
                sort = ProduceSortList.defaultBedID;
                break;
            case "窗":
                sort = ProduceSortList.defaultChuangID;
                break;
            case "窗帘":
                sort = ProduceSortList.defaultChuangLianID;
                break;
            case "吊灯":
                sort = ProduceSortList.defaultDiaoDengID;
                break;
            case "地板":
                sort = ProduceSortList.defaultDiBanID;
                break;
            case "地灯":
                sort = ProduceSortList.defaultDiDengID;
                break;
            case "地毯":
                sort = ProduceSortList.defaultDiTanID;
                break;
            case "拼花":
                sort = ProduceSortList.defaultSolriRel;
                break;
            case "地砖":
                sort = ProduceSortList.defaultDiZhuanID;
                break;
            case "挂画":
                sort = ProduceSortList.defaultGuaHuaID;
                break;
            case "落地窗":
                sort = ProduceSortList.defaultLuoDiChuangID;
                break;
            case "落地灯":
                sort = ProduceSortList.defaultLuoDiDengID;
                break;
            case "门":
                sort = ProduceSortList.defaultMenID;
                break;
            case "墙纸":
                sort = ProduceSortList.defaultQiangZhiID;
                break;
            case "墙砖":
                sort = ProduceSortList.defaultQiangZhuanID;
                break;
            case "饰品":
                sort = ProduceSortList.defaultShiPinID;
                break;
            case "台灯":
                sort = ProduceSortList.defaultTaiDengID;
                break;
            case "天花板":
                sort = ProduceSortList.defaultTianHuaBanID;
                break;
            case "壁灯":
                sort = ProduceSortList.defaultWallDengID;
                break;
            case "吸顶灯":
                sort = ProduceSortList.defaultXiDingDengID;
                break;
            case "墙洞":
                sort = ProduceSortList.defaultWallHole;
                break;
            case "整墙":
                sort = ProduceSortList.defaultZhengQiang;
                break;
            case "造型墙":
                sort = ProduceSortList.defaultZaoXinQiang;
                break;
            case "吊顶":
                sort = ProduceSortList.defaultDiaoDing;
                break;
            case "梁":
                sort = ProduceSortList.defaultLiang;
                break;
            case "柱子":
                sort = ProduceSortList.defaultZhuZi;
                break;
            case "假影":
                sort = ProduceSortList.defaultJiaYing;
                break;
            case "踢脚线":
                sort = ProduceSortList.defaultTiJiaoXian;
                break;
            case "顶线":
                sort = ProduceSortList.defaultDingXian;
                break;
            case "波打线":
                sort = ProduceSortList.defaultBoDaXian;
                break;
            case "腰线":
                sort = ProduceSortList.defaultYaoXian;
                break;
            case "环绕桌":
                sort = ProduceSortList.defaultHuanRaoZhuo;
                break;
            case "环绕椅":
                sort = ProduceSortList.defaultHuanRaoYi;
                break;
            case "顶漆":
                sort = ProduceSortList.defaultDingQi;
                break;
            case "扣板":
                sort = ProduceSortList.defaultKouBan;
                break;
            case "石膏线":
                sort = ProduceSortList.defaultShiGaoXian;
                break;
            case "硅藻泥商品":
                sort = ProduceSortList.defaultGuiZaoNiChanPin;
                break;
            case "硅藻泥图案":
                sort = ProduceSortList.defaultGuiZaoNiSuCai;
                break;
            case "硅藻泥材质":
                sort = ProduceSortList.defaultGuiZaoNiCaiZhi;
                break;
        }
        return sort;
    }

    /// <summary>
    /// 根据产品大分类字段获取商品ids
    /// </summary>
    /// <param name="strProductID"></param>
    /// <returns></returns>
    public List<string> fnGetProductSortOnProperties(string strProductID)
    {
        List<string> listString = new List<string>();
        // The whole argument is bound as one parameter value, so it matches rows whose Properties
        // equals that exact string. It is not split into several labels.
        string strSQL = "SELECT CategoryID FROM CategoryProperties WHERE Properties in (@Properties)";
        if (dbCmd == null)
        {
            dbCmd = dbConn.CreateCommand();
        }
        // The parameter is cleared again after reading, so the next caller starts with an empty
        // parameter list.
        fnSetQueryParameter("@Properties", strProductID);
        dbCmd.CommandText = strSQL;
        reader = dbCmd.ExecuteReader();
        while (reader.Read())
        {
            // Each matching row's comma-separated CategoryID text is split and added once, in the
            // order first seen. For example, rows "1,2" and "2,3" give ["1","2","3"]. Entries are
            // not trimmed.
            string strOrdinal = reader.GetString(reader.GetOrdinal("CategoryID"));
            string[] values = strOrdinal.Split(',');
            for (int i = 0; i < values.Length; i++)
            {
                if (!listString.Contains(values[i]))
                {
                    listString.Add(values[i]);
                }
            }
        }
        reader.Close();
        dbCmd.Parameters.Clear();
        return listString;
    }

    /// <summary>
    /// 根据商品数据库id, 获取硅藻泥bakingImagePath下载图片地址和size
    /// </summary>
    /// <param name="strProductID"></param>
    /// <param name="bakingImagePath"></param>
    /// <param name="AroundCornerURL"></param>
    /// <param name="bakingImageResourceSize"></param>
    /// <param name="AroundCornerResourceSize"></param>
    public void fnGetFloorTextureDownLoadUrl(string strProductID,
                                             out string bakingImagePath,
                                             out int bakingImageResourceSize,
                                             out string AroundCornerURL,
                                             out int AroundCornerResourceSize)
    {
        // The out values start as null and 0. A product with no texture row therefore returns null
        // URLs, while a row with a null URL column returns "".
        bakingImagePath = null;
        AroundCornerURL = null;
        bakingImageResourceSize = 0;
        AroundCornerResourceSize = 0;
        // The subquery uses "=", so it expects a single ProductModels row for the product.
        string strSQL = "select ProductModelTextures.* from ProductModelTextures where ModelID = " +
                        "(SELECT ProductModels.ID FROM ProductModels WHERE ProductID =  @ProductID)";

        // Creates the shared command if no earlier call has done so.
        if (dbCmd == null)
        {
            dbCmd = dbConn.CreateCommand();
        }
        fnSetQueryParameter("@ProductID", strProductID);
        dbCmd.CommandText = strSQL;
        reader = dbCmd.ExecuteReader();
        // Each row overwrites the outputs, so with several texture rows the last one read is
        // returned.
        while (reader.Read())
        {
            if (reader.IsDBNull(reader.GetOrdinal("ImageU3DUrl")))
            {
                bakingImagePath = "";
            }
            else
            {
                bakingImagePath = reader.GetString(reader.GetOrdinal("ImageU3DUrl"));
            }

            if (reader.IsDBNull(reader.GetOrdinal("AroundCornerU3DUrl")))
            {
                AroundCornerURL = "";
            }
            else
            {
                AroundCornerURL = reader.GetString(reader.GetOrdinal("AroundCornerU3DUrl"));
            }

            // A null size column leaves the size at its current value, 0 unless an earlier row set
            // it.
            if (!reader.IsDBNull(reader.GetOrdinal("ImageU3DFileResourceSize")))
            {
                bakingImageResourceSize = reader.GetInt32(reader.GetOrdinal("ImageU3DFileResourceSize"));
            }
            if (!reader.IsDBNull(reader.GetOrdinal("AroundCornerU3DFileResourceSize")))
            {
                AroundCornerResourceSize = reader.GetInt32(reader.GetOrdinal("AroundCornerU3DFileResourceSize"));
            }
        }
        reader.Close();
        dbCmd.Parameters.Clear();
    }

    /// <summary>
    /// Returns the texture size of the product's model, with -10 in each output when no row exists
    /// or the column is null.
    /// </summary>
    public void fnGetFloorTextureWidthHegiht(string strProductID, out double width, out double height)
    {
        if (dbCmd == null)
        {
            dbCmd = dbConn.CreateCommand();
        }
        width = -10;
        height = -10;

        string strSQL = "select ProductModelTextures.Width,ProductModelTextures.Height from " +
                    "ProductModelTextures where ModelID = " +
                    "(SELECT ProductModels.ID FROM ProductModels WHERE ProductID =  @ProductID)";

        fnSetQueryParameter("@ProductID", strProductID);
        dbCmd.CommandText = strSQL;
        reader = dbCmd.ExecuteReader();

        // Each row overwrites both values, so the last texture row decides the result.
        while (reader.Read())
        {
            if (reader.IsDBNull(reader.GetOrdinal("Width")))
            {
                width = -10;
            }
            else
            {
                width = reader.GetDouble(reader.GetOrdinal("Width"));
            }

            if (reader.IsDBNull(reader.GetOrdinal("Height")))
            {
                height = -10;
            }
            else
            {
                height = reader.GetDouble(reader.GetOrdinal("Height"));
            }
        }
        reader.Close();
        dbCmd.Parameters.Clear();
    }

    public List<ProductPriceOptionDetails> getSolriRelPriceOptions(string productID)
    {
        // Loads the price option detail rows for a product and stamps each one with the image URL
        // and size of the product's model texture.
        List<ProductPriceOptionDetails> productPriceOptionDetailsList = new List<ProductPriceOptionDetails>();

        if (dbCmd == null)
        {
            dbCmd = dbConn.CreateCommand();
        }

        // The rows come from every price option that belongs to the product. A null ID becomes 0,
        // and a null PriceOptionID leaves that property unset.
        string strSQL = "select * from ProductPriceOptionDetails where " +
                        "ProductPriceOptionDetails.PriceOptionID in " +
                        "(select ID from ProductPriceOptions where " +
                        "ProductPriceOptions.ProductID = @ProductID)";
        fnSetQueryParameter("@ProductID", productID);
        dbCmd.CommandText = strSQL;
        reader = dbCmd.ExecuteReader();
        while (reader.Read())
        {
            ProductPriceOptionDetails productPriceOptionDetails = new ProductPriceOptionDetails();

            if (reader.IsDBNull(reader.GetOrdinal("ID")))
            {
                productPriceOptionDetails.ID = 0;
            }
            else
            {
                productPriceOptionDetails.ID = reader.GetInt32(reader.GetOrdinal("ID"));
            }

            if (!reader.IsDBNull(reader.GetOrdinal("PriceOptionID")))
            {
                productPriceOptionDetails.PriceOptionID = reader.GetInt32(reader.GetOrdinal("PriceOptionID")).ToString();
            }

            productPriceOptionDetailsList.Add(productPriceOptionDetails);
        }
        reader.Close();

        //查询拼花图片
        strSQL = "select ProductModelTextures.ImageU3DUrl,ProductModelTextures.Width,ProductModelTextures.Height from " +
                    "ProductModelTextures where ModelID = " +
                    "(SELECT ProductModels.ID FROM ProductModels WHERE ProductID =  @ProductID)";

        // Only the command text changes here: the @ProductID parameter set before the first query
        // is still attached, which is why the parameters are cleared only at the end.
        dbCmd.CommandText = strSQL;
        reader = dbCmd.ExecuteReader();
        // One holder collects the texture values. If there are several texture rows, the last one
        // read wins. With no rows, the holder keeps its initial property values, and those are
        // copied to every detail.
        ProductPriceOptionDetails tempDetails = new ProductPriceOptionDetails();
        while (reader.Read())
        {
            if (!reader.IsDBNull(reader.GetOrdinal("ImageU3DUrl")))
            {
                tempDetails.ImageU3DUrl = reader.GetString(reader.GetOrdinal("ImageU3DUrl"));
            }

            // A null Width or Height falls back to 256, as the inline comment says.
            if (!reader.IsDBNull(reader.GetOrdinal("Width")))
            {
                tempDetails.Width = reader.GetDouble(reader.GetOrdinal("Width"));
            }
            else
            {
                //默认256
                tempDetails.Width = 256;
            }

            if (!reader.IsDBNull(reader.GetOrdinal("Height")))
            {
                tempDetails.Height = reader.GetDouble(reader.GetOrdinal("Height"));
            }
            else
            {
                //默认256
                tempDetails.Height = 256;
            }
        }

        // Every detail gets the same image and size, because the texture belongs to the product
        // rather than to each price option.
        foreach (ProductPriceOptionDetails productPriceOptionDetails in productPriceOptionDetailsList)
        {
            productPriceOptionDetails.ImageU3DUrl = tempDetails.ImageU3DUrl;
            productPriceOptionDetails.Width = tempDetails.Width;
            productPriceOptionDetails.Height = tempDetails.Height;
        }

        reader.Close();
        dbCmd.Parameters.Clear();

        return productPriceOptionDetailsList;
    }

    /// <summary>
    /// Collects the distinct, non-null PlanformUrl values of the models for the given product IDs,
    /// keeping first-seen order.
    /// </summary>
    public List<string> fnGetOverlookingImgPathByIDs(string strModelID)
    {
        List<string> list_OverLook = new List<string>();
        // The IDs are placed in the SQL text, not bound as parameters, so fnGetIDList first
        // reduces them to integers joined by commas.
        string strSQL = "SELECT PlanformUrl FROM ProductModels where ProductID in (" + fnGetIDList(strModelID) + ")";
        if (dbCmd == null)
        {
            dbCmd = dbConn.CreateCommand();
        }
        dbCmd.CommandText = strSQL;
        reader = dbCmd.ExecuteReader();

        while (reader.Read())
        {
            if (!reader.IsDBNull(reader.GetOrdinal("PlanformUrl")))
            {
                string modelId = reader.GetString(reader.GetOrdinal("PlanformUrl"));
                if (!list_OverLook.Contains(modelId))
                {
                    list_OverLook.Add(modelId);
                }
            }
        }
        reader.Close();
        return list_OverLook;
    }

    /// <summary>
    /// Builds a dictionary of models keyed by model ID text with three queries that share one
    /// sanitized ID list. The first loads the models, the second attaches texture rows to
    /// ModelMakeUPList, and the third attaches material rows to ModelMaterialList.
    /// </summary>
    public Dictionary<string, ProductModels> fnGetModelLocalByIDs(string strModelID)
    {
        string strIDList = fnGetIDList(strModelID);
        // The same strIDList is reused for all three queries, so the texture and material rows are
        // limited to the same model IDs.
        string strSQL = "select * from ProductModels where ID in (" + strIDList + ")";

        if (dbCmd == null)
        {
            dbCmd = dbConn.CreateCommand();
        }
        dbCmd.CommandText = strSQL;
        reader = dbCmd.ExecuteReader();

        Dictionary<string, ProductModels> _mDic = new Dictionary<string, ProductModels>();
        while (reader.Read())
        {
            ProductModels mPro = new ProductModels();
            // The dictionary key is the integer ID written with ToString, and later rows find
            // their model by the same form of ModelID. Add throws if the same ID is read twice.
            string strModel_Id = reader.GetInt32(reader.GetOrdinal("ID")).ToString();
            mPro.ID = strModel_Id;
            // A URL is taken only when the column is not null and its declared type name is
            // "text". Any other type, or a null, gives an empty string. The same rule applies to
            // every URL column of the texture query.
            if (!reader.IsDBNull(reader.GetOrdinal("U3DFileUrl")) && reader.GetDataTypeName(reader.GetOrdinal("U3DFileUrl")).ToLower() == "text")
            {
                mPro.U3DFileUrl = reader.GetString(reader.GetOrdinal("U3DFileUrl"));
            }
            else
            {
                mPro.U3DFileUrl = "";
            }
            mPro.PlanformUrl = reader.IsDBNull(reader.GetOrdinal("PlanformUrl")) ? "" : reader.GetString(reader.GetOrdinal("PlanformUrl"));
            //模型本身尺寸
            mPro.Length = reader.GetFloat(reader.GetOrdinal("Length"));
            mPro.Weight = reader.GetFloat(reader.GetOrdinal("Width"));
            mPro.Height = reader.GetFloat(reader.GetOrdinal("Height"));

            //模型本身尺寸
            mPro.ProductLength = reader.GetInt32(reader.GetOrdinal("Length"));
            // The integer product dimensions first copy the model's Length, Width and Height. The
            // ProductLength, ProductWidth and ProductHeight columns replace them when they are not
            // null.
            mPro.ProductWeight = reader.GetInt32(reader.GetOrdinal("Width"));
            mPro.ProductHeight = reader.GetInt32(reader.GetOrdinal("Height"));



            if (!reader.IsDBNull(reader.GetOrdinal("ProductLength")))
            {
                mPro.ProductLength = reader.GetInt32(reader.GetOrdinal("ProductLength"));
            }

            if (!reader.IsDBNull(reader.GetOrdinal("ProductWidth")))
            {
                mPro.ProductWeight = reader.GetInt32(reader.GetOrdinal("ProductWidth"));
            }

            if (!reader.IsDBNull(reader.GetOrdinal("ProductHeight")))
            {
                mPro.ProductHeight = reader.GetInt32(reader.GetOrdinal("ProductHeight"));
            }

            if (!reader.IsDBNull(reader.GetOrdinal("U3DFileResourceSize")))
            {
                mPro.U3DFileResourceSize = reader.GetInt32(reader.GetOrdinal("U3DFileResourceSize"));
            }
            else
            {
                mPro.U3DFileResourceSize = 0;
            }

            // The model's texture and material lists stay null until a matching row adds the first
            // entry.
            _mDic.Add(strModel_Id, mPro);
        }
        reader.Close();

        //查询模型可替代下载列表

        string strSQL1 = "select * from ProductModelTextures where ProductModelTextures.ModelID in (" + strIDList + ")";
        // Texture rows are matched to models by their ModelID.
        dbCmd.CommandText = strSQL1;
        reader = dbCmd.ExecuteReader();

        while (reader.Read())
        {
            ProductModelTextures mModel = new ProductModelTextures();
            mModel.ID = reader.GetInt32(reader.GetOrdinal("ID")).ToString();
            // Each null size column is read as 0, so a missing file size becomes zero rather than
            // an error.
            if (!reader.IsDBNull(reader.GetOrdinal("ImageU3DUrl")) && reader.GetDataTypeName(reader.GetOrdinal("ImageU3DUrl")).ToLower() == "text")
            {
                mModel.ImageU3DUrl = reader.GetString(reader.GetOrdinal("ImageU3DUrl"));
            }
            else
            {
                mModel.ImageU3DUrl = "";
            }
            if (reader.IsDBNull(reader.GetOrdinal("ImageU3DFileResourceSize")))
            {
                mModel.ImageU3DFileResourceSize = 0;
            }
            else
            {
                mModel.ImageU3DFileResourceSize = reader.GetInt32(reader.GetOrdinal("ImageU3DFileResourceSize"));
            }

            if (!reader.IsDBNull(reader.GetOrdinal("SmallImageU3DUrl")) && reader.GetDataTypeName(reader.GetOrdinal("SmallImageU3DUrl")).ToLower() == "text")
            {
                mModel.smallImageU3DUrl = reader.GetString(reader.GetOrdinal("SmallImageU3DUrl"));
            }
            else
            {
                mModel.smallImageU3DUrl = "";
            }

            if (reader.IsDBNull(reader.GetOrdinal("SmallImageU3DFileRescourceSize")))
            {
                mModel.smallImageU3DUrlResourceSize = 0;
            }
            else
            {
                mModel.smallImageU3DUrlResourceSize = reader.GetInt32(reader.GetOrdinal("SmallImageU3DFileRescourceSize"));
            }

            if (!reader.IsDBNull(reader.GetOrdinal("NormalU3DUrl")) && reader.GetDataTypeName(reader.GetOrdinal("NormalU3DUrl")).ToLower() == "text")
            {
                mModel.NormalU3DUrl = reader.GetString(reader.GetOrdinal("NormalU3DUrl"));
            }
            else
            {
                mModel.NormalU3DUrl = "";
            }

            if (reader.IsDBNull(reader.GetOrdinal("NormalU3DFileSizeByte")))
            {
                mModel.NormalU3DFileSizeByte = 0;
            }
            else
            {
                mModel.NormalU3DFileSizeByte = reader.GetInt32(reader.GetOrdinal("NormalU3DFileSizeByte"));
            }

            if (!reader.IsDBNull(reader.GetOrdinal("ImageTexureUrl")) && reader.GetDataTypeName(reader.GetOrdinal("ImageTexureUrl")).ToLower() == "text")
            {
                mModel.ImageTextureUrl = reader.GetString(reader.GetOrdinal("ImageTexureUrl"));
            }
            else
            {
                mModel.ImageTextureUrl = "";
            }

            if (reader.IsDBNull(reader.GetOrdinal("ImageTextureFileResourceSize")))
            {
                mModel.ImageTextureFileSizeByte = 0;
            }
            else
            {
                mModel.ImageTextureFileSizeByte = reader.GetInt32(reader.GetOrdinal("ImageTextureFileResourceSize"));
            }

            if (!reader.IsDBNull(reader.GetOrdinal("SmallImageTexureUrl")) && reader.GetDataTypeName(reader.GetOrdinal("SmallImageTexureUrl")).ToLower() == "text")
            {
                mModel.SmallImageTextureUrl = reader.GetString(reader.GetOrdinal("SmallImageTexureUrl"));
            }
            else
            {
                mModel.SmallImageTextureUrl = "";
            }

            if (reader.IsDBNull(reader.GetOrdinal("SmallImageTexureFileRescourceSize")))
            {
                mModel.SmallImageTextureFileSizeByte = 0;
            }
            else
            {
                mModel.SmallImageTextureFileSizeByte = reader.GetInt32(reader.GetOrdinal("SmallImageTexureFileRescourceSize"));
            }

            if (!reader.IsDBNull(reader.GetOrdinal("WrapperUrl")) && reader.GetDataTypeName(reader.GetOrdinal("WrapperUrl")).ToLower() == "text")
            {
                mModel.WrapperUrl = reader.GetString(reader.GetOrdinal("WrapperUrl"));
            }
            else
            {
                mModel.WrapperUrl = "";
            }

            if (reader.IsDBNull(reader.GetOrdinal("WrapperFileResourceSize")))
            {
                mModel.WrapperFileSizeByte = 0;
            }
            else
            {
                mModel.WrapperFileSizeByte = reader.GetInt32(reader.GetOrdinal("WrapperFileResourceSize"));
            }

            if (!reader.IsDBNull(reader.GetOrdinal("SmallWrapperUrl")) && reader.GetDataTypeName(reader.GetOrdinal("SmallWrapperUrl")).ToLower() == "text")
            {
                mModel.SmallWrapperUrl = reader.GetString(reader.GetOrdinal("SmallWrapperUrl"));
            }
            else
            {
                mModel.SmallWrapperUrl = "";
            }
            if (reader.IsDBNull(reader.GetOrdinal("SmallWrapperFileResourceSize")))
            {
                mModel.SmallWrapperFileSizeByte = 0;
            }
            else
            {
                mModel.SmallWrapperFileSizeByte = reader.GetInt32(reader.GetOrdinal("SmallWrapperFileResourceSize"));
            }
            if (reader.IsDBNull(reader.GetOrdinal("Width")))
            {
                mModel.Width = 0;
            }
            else
            {
                mModel.Width = reader.GetInt32(reader.GetOrdinal("Width"));
            }

            if (reader.IsDBNull(reader.GetOrdinal("Height")))
            {
                mModel.Height = 0;
            }
            else
            {
                mModel.Height = reader.GetInt32(reader.GetOrdinal("Height"));
            }

            mModel.ProductID = reader.GetInt32(reader.GetOrdinal("ProductID")).ToString();
            // A texture whose ModelID is not among the models loaded above is dropped.
            var ss = reader.GetInt32(reader.GetOrdinal("ModelID")).ToString();
            if (_mDic.ContainsKey(ss))
            {
                ProductModels modelSS = _mDic[ss];
                // The list is created the first time a texture arrives, so models with no textures
                // keep a null ModelMakeUPList.
                if (modelSS.ModelMakeUPList == null)
                {
                    modelSS.ModelMakeUPList = new List<ProductModelTextures>();
                }
                modelSS.ModelMakeUPList.Add(mModel);
            }
        }
        reader.Close();

        //查询模型对应模型的材质
        string strSQL2 = "select * from ProductModelMaterials where ModelID in (" + strIDList + ")";
        // Material rows are attached the same way as textures, keyed by ModelID.
        dbCmd.CommandText = strSQL2;
        reader = dbCmd.ExecuteReader();

        while (reader.Read())
        {
            ProductMaterial mProMaterial = new ProductMaterial();
            mProMaterial.ID = reader.GetInt32(reader.GetOrdinal("ID"));
            mProMaterial.ProductID = reader.GetInt32(reader.GetOrdinal("ProductID"));
            mProMaterial.ModelID = reader.GetInt32(reader.GetOrdinal("ModelID"));
            mProMaterial.Name = reader.GetString(reader.GetOrdinal("Name"));
            // Any failure reading ModelTextureID, including a null value, is caught and stored as
            // 0.
            try
            {
                mProMaterial.ModelTextureID = reader.GetInt32(reader.GetOrdinal("ModelTextureID"));
            }
            catch
            {
                mProMaterial.ModelTextureID = 0;
            }
            mProMaterial.RGBAColor = reader.GetString(reader.GetOrdinal("RGBAColor"));
            if (!reader.IsDBNull(reader.GetOrdinal("HSVString")))
            {
                mProMaterial.HSVString = reader.GetString(reader.GetOrdinal("HSVString"));
            }
            else
            {
                // A null HSVString is stored as the marker text "NOHSVString", not as an empty
                // string, so callers can tell a missing value apart. A null TextureUVString
                // becomes "".
                mProMaterial.HSVString = "NOHSVString";
            }
            if (!reader.IsDBNull(reader.GetOrdinal("TextureUVString")))
            {
                mProMaterial.TextureUVString = reader.GetString(reader.GetOrdinal("TextureUVString"));
            }
            else
            {
                mProMaterial.TextureUVString = "";
            }
            var ss = mProMaterial.ModelID.ToString();
            // Materials whose ModelID has no loaded model are dropped, and the list is created on
            // the first match.
            if (_mDic.ContainsKey(ss))
            {
                ProductModels modelSS = _mDic[ss];
                if (modelSS.ModelMaterialList == null)
                {
                    modelSS.ModelMaterialList = new List<ProductMaterial>();
                }
                modelSS.ModelMaterialList.Add(mProMaterial);
            }
        }
        reader.Close();

        // Models with no texture or material rows are still returned, with those lists left null.
        return _mDic;
    }
}
