using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Mono.Data.Sqlite;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The PC product cache in the local SQLite database (StreamingAssets/app.sqlite3): server replies
/// (products with their models, textures and prices, categories, favourite groups, screenshots)
/// are written into the tables CDataBaseLocal reads, and read back for the catalogue and placement
/// code. The tables come from StreamingAssets/PCDatabase.sql, run once per start.
/// </summary>
public class PCDatabase
{
    public static PCDatabase pcDatabase = new PCDatabase();

    private bool schemaReady;
    private readonly CDataBaseLocal database = new CDataBaseLocal();

    private string ConnectionString
    {
        get { return "URI=file:" + Application.streamingAssetsPath + "/app.sqlite3"; }
    }

    #region 连接与语句

    /// <summary>
    /// Opens the database; the first time, creates the tables it lacks.
    /// </summary>
    private SqliteConnection Open()
    {
        SqliteConnection conn = new SqliteConnection(ConnectionString);
        conn.Open();
        if (!schemaReady)
        {
            Execute(conn, File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "PCDatabase.sql")));
            schemaReady = true;
        }
        return conn;
    }

    /// <summary>
    /// Runs work inside one transaction.
    /// </summary>
    private T Use<T>(Func<SqliteConnection, T> work)
    {
        using (SqliteConnection conn = Open())
        using (SqliteTransaction transaction = conn.BeginTransaction())
        {
            T result = work(conn);
            transaction.Commit();
            return result;
        }
    }

    /// <summary>
    /// Writes through work and reports whether it got through; a failed write changes nothing.
    /// </summary>
    private bool Write(Action<SqliteConnection> work)
    {
        try
        {
            return Use(conn => { work(conn); return true; });
        }
        catch (Exception e)
        {
            Debug.Log("PCDatabase write failed: " + e.Message);
            return false;
        }
    }

    /// <summary>
    /// Runs a read of CDataBaseLocal on the same file.
    /// </summary>
    private T Local<T>(Func<CDataBaseLocal, T> read)
    {
        if (!schemaReady)
        {
            Open().Dispose();
        }
        database.OpenDB(ConnectionString);
        try
        {
            return read(database);
        }
        finally
        {
            database.CloseDB();
        }
    }

    private static SqliteCommand Command(SqliteConnection conn, string sql, object[] values)
    {
        SqliteCommand cmd = conn.CreateCommand();
        cmd.CommandText = sql;
        for (int i = 0; i < values.Length; i++)
        {
            object value = values[i] is bool ? ((bool)values[i] ? 1 : 0) : values[i];
            cmd.Parameters.Add(new SqliteParameter("@p" + i, value ?? DBNull.Value));
        }
        return cmd;
    }

    private static void Execute(SqliteConnection conn, string sql, params object[] values)
    {
        using (SqliteCommand cmd = Command(conn, sql, values))
        {
            cmd.ExecuteNonQuery();
        }
    }

    private static List<T> Query<T>(SqliteConnection conn, string sql, Func<IDataReader, T> read, params object[] values)
    {
        List<T> rows = new List<T>();
        using (SqliteCommand cmd = Command(conn, sql, values))
        using (IDataReader reader = cmd.ExecuteReader())
        {
            while (reader.Read())
            {
                rows.Add(read(reader));
            }
        }
        return rows;
    }

    /// <summary>
    /// Inserts or replaces one row; values go to the columns in order.
    /// </summary>
    private static void Put(SqliteConnection conn, string table, string columns, params object[] values)
    {
        string names = string.Join(",", Enumerable.Range(0, values.Length).Select(i => "@p" + i).ToArray());
        Execute(conn, "insert or replace into " + table + " (" + columns + ") values (" + names + ")", values);
    }

    /// <summary>
    /// The "@p0,@p1,..." list for an IN clause over count values.
    /// </summary>
    private static string InList(int count)
    {
        return string.Join(",", Enumerable.Range(0, count).Select(i => "@p" + i).ToArray());
    }

    /// <summary>
    /// A text CDataBaseLocal reads without a null check is stored empty rather than null.
    /// </summary>
    private static string Text(string value)
    {
        return value ?? "";
    }

    private static IEnumerable<T> Each<T>(List<T> list)
    {
        return list ?? new List<T>();
    }

    #endregion

    #region 产品

    /// <summary>
    /// Stores the products of a server reply with their models, textures, materials, shader groups
    /// and prices. With keepStoredRows a product's rows already stored stay and the reply's rows
    /// are added to them (a list reply carries no models); without it the reply replaces them.
    /// </summary>
    public bool insertProductByServiceResponseDatas(List<ServiceResponseProductData> products, bool keepStoredRows = true)
    {
        return Write(conn =>
        {
            foreach (ServiceResponseProductData p in products)
            {
                Put(conn, "Products", "ID,CategoryID,ProductCompanyID,Name,Unit,BrandName,ImageURL,SmallImageURL,ButtonImageUrl,DefaultSpecification,DefaultPriceID,DefaultFinallyPrice,DefaultCrossedPrice,AreaSizeSquareMeters,IsMaterial,CanSell,CanUseIn3D,IsMiniVersion,RenderCanPassLight,ModelLength,ModelWidth,ModelHeight,JsonData",
                    p.ID, p.CategoryID, p.ProductCompanyID, Text(p.Name), Text(p.Unit), Text(p.BrandName), Text(p.ImageURL), Text(p.SmallImageURL), Text(p.ButtonImageUrl), Text(p.DefaultSpecification), p.DefaultPriceID, p.DefaultFinallyPrice, p.DefaultCrossedPrice, p.AreaSizeSquareMeters,
                    p.IsMaterial, p.CanSell, p.CanUseIn3D, p.IsMiniVersion, p.RenderCanPassLight, p.ModelLength, p.ModelWidth, p.ModelHeight, JsonConvert.SerializeObject(p));
                PutModels(conn, p.Models, p.ID, keepStoredRows);
                PutPrices(conn, p.Prices, p.ID, keepStoredRows);
                PutPriceDetails(conn, p.PriceDetails, p.ID, keepStoredRows);
                PutPriceOptions(conn, p.PriceOptions, p.ID, keepStoredRows);
                PutPriceOptionDetails(conn, p.PriceOptionDetails, p.ID, keepStoredRows);
            }
        });
    }

    /// <summary>
    /// Replaces the stored models of one product.
    /// </summary>
    public void insertProductModelByModelsData(List<ServiceResponseProductModelData> models, int productID)
    {
        Write(conn => PutModels(conn, models, productID, false));
    }

    public void insertProductPricesByData(List<ServiceResponseProductPriceData> prices, int productID, bool keepStoredRows)
    {
        Write(conn => PutPrices(conn, prices, productID, keepStoredRows));
    }

    public void insertProductPriceDetailsByData(List<ServiceResponseProductPriceDetailData> details, int productID, bool keepStoredRows)
    {
        Write(conn => PutPriceDetails(conn, details, productID, keepStoredRows));
    }

    public void insertProductPriceOptionsByData(List<ServiceResponseProductPriceOptionData> options, int productID, bool keepStoredRows)
    {
        Write(conn => PutPriceOptions(conn, options, productID, keepStoredRows));
    }

    public void insertProductPriceOptionDetailsByData(List<ServiceResponseProductPriceOptionDetailData> details, int productID, bool keepStoredRows)
    {
        Write(conn => PutPriceOptionDetails(conn, details, productID, keepStoredRows));
    }

    private static void PutModels(SqliteConnection conn, List<ServiceResponseProductModelData> models, int productID, bool keepStoredRows)
    {
        if (!keepStoredRows)
        {
            foreach (string table in new[] { "ProductModels", "ProductModelTextures", "ProductModelMaterials", "ProductModelSubGroups" })
            {
                Execute(conn, "delete from " + table + " where ProductID = @p0", productID);
            }
        }
        foreach (ServiceResponseProductModelData m in Each(models))
        {
            Put(conn, "ProductModels", "ID,ProductID,U3DFileUrl,PlanformUrl,U3DFileResourceSize,Length,Width,Height,ProductLength,ProductWidth,ProductHeight",
                m.ID, productID, Text(m.U3DFileUrl), Text(m.PlanformUrl), m.U3DFileSizeByte, m.Length, m.Width, m.Height, m.ProductLength, m.ProductWidth, m.ProductHeight);
            foreach (ServiceResponseProductModelTextureData t in Each(m.Textures))
            {
                ServiceResponseWrapperData w = t.Wrapper ?? new ServiceResponseWrapperData();
                Put(conn, "ProductModelTextures", "ID,ModelID,ProductID,Width,Height,ImageU3DUrl,ImageU3DFileResourceSize,AroundCornerU3DUrl,AroundCornerU3DFileResourceSize,SmallImageU3DUrl,SmallImageU3DFileRescourceSize,NormalU3DUrl,NormalU3DFileSizeByte,ImageTexureUrl,ImageTextureFileResourceSize,SmallImageTexureUrl,SmallImageTexureFileRescourceSize,WrapperUrl,WrapperFileResourceSize,SmallWrapperUrl,SmallWrapperFileResourceSize",
                    t.ID, m.ID, productID, t.Width, t.Height, Text(t.ImageU3DUrl), t.ImageU3DFileSizeByte, Text(t.AroundCornerU3DUrl), t.AroundCornerU3DSizeByte, Text(t.SmallImageU3DUrl), t.SmallImageU3DFileSizeByte, Text(t.NormalU3DUrl), t.NormalU3DFileSizeByte,
                    Text(t.ImageUrl), t.ImageFileSizeByte, Text(t.SmallImageUrl), t.SmallImageFileSizeByte, Text(w.ImageUrl), w.ImageFileSizeByte, Text(w.SmallImageUrl), w.SmallImageFileSizeByte);
            }
            foreach (ServiceResponseProductModelMaterialData mat in Each(m.Materials))
            {
                Put(conn, "ProductModelMaterials", "ID,ProductID,ModelID,Name,ModelTextureID,RGBAColor,HSVString,TextureUVString",
                    mat.ID, productID, m.ID, Text(mat.Name), mat.ModelTextureID, Text(mat.RGBAColor), mat.HSVString, mat.TextureUVString);
            }
            foreach (ServiceResponseProductModelSubGroupData g in Each(m.SubGroups))
            {
                Put(conn, "ProductModelSubGroups", "ID,ModelID,ProductID,Code,ShaderUrl,ShaderFileResourceSize", g.ID, m.ID, productID, Text(g.Code), Text(g.ShaderUrl), g.ShaderFileSizeByte);
            }
        }
    }

    private static void PutPrices(SqliteConnection conn, List<ServiceResponseProductPriceData> prices, int productID, bool keepStoredRows)
    {
        if (!keepStoredRows)
        {
            Execute(conn, "delete from ProductPrices where ProductID = @p0", productID);
        }
        foreach (ServiceResponseProductPriceData price in Each(prices))
        {
            Put(conn, "ProductPrices", "ID,ProductID,FinallyPrice,CrossedPrice,StockCount,ProductCode,Description,MaterialDescription",
                price.ID, productID, price.FinallyPrice, price.CrossedPrice, price.StockCount, Text(price.ProductCode), Text(price.Description), Text(price.MaterialDescription));
        }
    }

    private static void PutPriceDetails(SqliteConnection conn, List<ServiceResponseProductPriceDetailData> details, int productID, bool keepStoredRows)
    {
        if (!keepStoredRows)
        {
            Execute(conn, "delete from ProductPriceDetails where ProductID = @p0", productID);
        }
        foreach (ServiceResponseProductPriceDetailData d in Each(details))
        {
            Put(conn, "ProductPriceDetails", "ID,ProductID,PriceID,PriceOptionID,PriceOptionDetailID,PriceOptoinDetailTitle", d.ID, productID, d.PriceID, d.PriceOptionID, d.PriceOptionDetailID, Text(d.PriceOptoinDetailTitle));
        }
    }

    private static void PutPriceOptions(SqliteConnection conn, List<ServiceResponseProductPriceOptionData> options, int productID, bool keepStoredRows)
    {
        if (!keepStoredRows)
        {
            Execute(conn, "delete from ProductPriceOptions where ProductID = @p0", productID);
        }
        foreach (ServiceResponseProductPriceOptionData o in Each(options))
        {
            Put(conn, "ProductPriceOptions", "ID,ProductID,DisplayType,Title", o.ID, productID, o.DisplayType, Text(o.Title));
        }
    }

    private static void PutPriceOptionDetails(SqliteConnection conn, List<ServiceResponseProductPriceOptionDetailData> details, int productID, bool keepStoredRows)
    {
        if (!keepStoredRows)
        {
            Execute(conn, "delete from ProductPriceOptionDetails where ProductID = @p0", productID);
        }
        foreach (ServiceResponseProductPriceOptionDetailData d in Each(details))
        {
            Put(conn, "ProductPriceOptionDetails", "ID,PriceOptionID,ProductID,DisplayType,BindType,TextureID,Title,TitleImageURL,ChildProductID",
                d.ID, d.PriceOptionID, productID, d.DisplayType, (int)d.BindType, d.TextureID, Text(d.Title), Text(d.TitleImageURL), d.ChildProductID);
        }
    }

    /// <summary>
    /// The stored server replies of the given products, in stored order; unknown IDs are skipped.
    /// </summary>
    public List<ServiceResponseProductData> GetProduct(List<int> productIDs)
    {
        return Use(conn => Query(conn, "select JsonData from Products where ID in (" + InList(productIDs.Count) + ")",
            r => JsonConvert.DeserializeObject<ServiceResponseProductData>(r.GetString(0)), productIDs.Cast<object>().ToArray()));
    }

    /// <summary>
    /// The IDs among productIDs that have a stored model.
    /// </summary>
    public List<string> getProModelIDByProIDs(List<string> productIDs)
    {
        return Use(conn => Query(conn, "select distinct ProductID from ProductModels where ProductID in (" + InList(productIDs.Count) + ")",
            r => r.GetInt32(0).ToString(), productIDs.Cast<object>().ToArray()));
    }

    /// <summary>
    /// One stored product as the design scene uses it; a model and a makeup ID pick those.
    /// </summary>
    public Products fnGetProducts(string productID, string modelID = null, string makeupID = null)
    {
        return Local(db => db.fnGetReleaseData(productID, modelID, makeupID));
    }

    /// <summary>
    /// The material description of a stored price, or the price's description when it has none.
    /// </summary>
    public string GetPriceDescription(int priceID)
    {
        return Use(conn => Query(conn, "select coalesce(nullif(MaterialDescription,''),Description) from ProductPrices where ID = @p0",
            r => r.IsDBNull(0) ? "" : r.GetString(0), priceID).FirstOrDefault() ?? "");
    }

    #endregion

    #region 分类

    /// <summary>
    /// Replaces the stored category tree with the server's.
    /// </summary>
    public void insertProductCategoryByResponseDatas(List<ProductCategoryABCs> categories)
    {
        Write(conn =>
        {
            Execute(conn, "delete from D3ProductCategory");
            foreach (ProductCategoryABCs c in Each(categories))
            {
                Put(conn, "D3ProductCategory", "id,parentID,value,type,sort,code,pathDescription", c.ID, c.ParentID, c.Value, c.Type, c.Sort, c.Code, c.PathDescription);
            }
        });
    }

    /// <summary>
    /// Replaces the stored category properties: each names a comma-separated list of category IDs.
    /// </summary>
    public void insertCategoryProperties(List<CategoryConfigResponseDataCategoryConfig> configs)
    {
        Write(conn =>
        {
            Execute(conn, "delete from CategoryProperties");
            foreach (CategoryConfigResponseDataCategoryConfig c in Each(configs))
            {
                Execute(conn, "insert into CategoryProperties (ID,Properties,CategoryID) values (@p0,@p1,@p2)", c.ID, c.Mark, c.CategoryIDText);
            }
        });
    }

    /// <summary>
    /// The stored category, or null when there is none.
    /// </summary>
    public ProductCategoryABCs GetProductCatogory(int categoryID)
    {
        return Use(conn => Query(conn, "select id,parentID,value from D3ProductCategory where id = @p0",
            r => new ProductCategoryABCs { ID = r.GetInt32(0), ParentID = r.IsDBNull(1) ? (int?)null : r.GetInt32(1), Value = r.IsDBNull(2) ? "" : r.GetString(2) }, categoryID).FirstOrDefault());
    }

    public string fnGetCategoryCNameWithID(int categoryID)
    {
        return Local(db => db.fnGetCategoryCNameWithID(categoryID));
    }

    /// <summary>
    /// The category IDs of a category property, such as the chairs placed around a table.
    /// </summary>
    public List<int> GetPutChairData(string properties)
    {
        string ids = Local(db => db.fnGetCategorysOnName(properties)) ?? "";
        return ids.Split(',').Where(id => id.Trim() != "").Select(id => int.Parse(id)).ToList();
    }

    /// <summary>
    /// The names of the given categories, in the given order.
    /// </summary>
    public List<string> GetChairCategory(List<int> categoryIDs)
    {
        return Local(db => categoryIDs.Select(id => db.fnGetCategoryCNameWithID(id)).ToList());
    }

    #endregion

    #region 收藏组合 截图 地址 日志

    /// <summary>
    /// Stores a favourite group as downloaded: its relation, groups, placed products and the
    /// products' details.
    /// </summary>
    public void InsertFavrioutGroup(FavrioutGroupsDetailReponseResultData data)
    {
        Write(conn =>
        {
            foreach (FavoriteGroupRelationData r in Each(data.FavoriteGroupRelations))
            {
                Put(conn, "FavoriteGroupRelation", "ID,GUID,ImageURL,LoginCustomID,isDownloaded,allProIsDownloaded,GroupName", r.ID, r.GUID, r.ImageURL, r.LoginCustomID, 1, r.allProIsDownloaded, r.GroupName);
            }
            foreach (RequestGroupsData g in Each(data.FavoriteGroups))
            {
                Put(conn, "FavoriteGroup", "ID,GUID,GroupRelationGUID,ParentGUID,Level,key,angel,coordinate,FlipStatus,realSize,ImageKey", g.ID, g.GUID, g.GroupRelaionGUID, g.ParentGUID, g.Level, Text(g.key), g.angel, g.coordinate, g.FlipStatus, g.realSize, g.ImageKey);
            }
            foreach (RequestGroupsProductsData p in Each(data.FavoriteGroupProducts))
            {
                Put(conn, "FavoriteGroupProduct", "ID,GUID,GroupGUID,productID,categoryID,productCompanyID,productPriceID,price,originalSize,realSize,coordinate,FlipStatus,isPendant,lightRange,lightness,isMaterial,angle,marginFloor,productOverdue,productRootID,ProductDtoTextureURL,ModelID,MakeupID,PriceOptionDetailID,PriceOptionalDetailGUID,isUserCreate,RelationProductID",
                    p.ID, p.GUID, Text(p.GroupGUID), p.productID.ToString(), p.categoryID, p.productCompanyID.ToString(), p.productPriceID.ToString(), p.price, Text(p.originalSize), Text(p.realSize), Text(p.coordinate), Text(p.FlipStatus), p.isPendant, p.lightRange, p.lightness, p.isMaterial,
                    p.angle, p.marginFloor, p.productOverdue, p.productRootID.ToString(), p.ProductDtoTextureURL, p.ModelID.ToString(), p.MakeupID.ToString(), p.PriceOptionDetailID, p.PriceOptionalDetailGUID, p.isUserCreate, p.RelationProductID);
            }
        });
        if (data.CoreProducts != null)
        {
            insertProductByServiceResponseDatas(data.CoreProducts, false);
        }
    }

    /// <summary>
    /// The GUID of a stored favourite group, or "" when it is not stored.
    /// </summary>
    public string GetFavrioutGroupGUID(string relationGUID)
    {
        return Use(conn => Query(conn, "select GUID from FavoriteGroupRelation where GUID = @p0", r => r.GetString(0), relationGUID).FirstOrDefault() ?? "");
    }

    /// <summary>
    /// Forgets a favourite group with its groups and placed products.
    /// </summary>
    public void DeleteFavrioutGroupGUID(string relationGUID)
    {
        Write(conn =>
        {
            Execute(conn, "delete from FavoriteGroupProduct where GroupGUID in (select GUID from FavoriteGroup where GroupRelationGUID = @p0)", relationGUID);
            Execute(conn, "delete from FavoriteGroup where GroupRelationGUID = @p0", relationGUID);
            Execute(conn, "delete from FavoriteGroupRelation where GUID = @p0", relationGUID);
        });
    }

    /// <summary>
    /// Stores one picture taken of a solution.
    /// </summary>
    public void insertD3ProductScreenshotRelationshipDto(D3ProductScreenshotRelationshipDto dto)
    {
        Write(conn => Put(conn, "D3ProductScreenshotRelationshipDto", "Guid,HouseLayoutSolutionDtoGUID,roomGuid,downLoadUrl,SmallImageUrl,Type,isMainPhoto,CloudRenderID,CloudRenderProgress",
            dto.gUID, dto.houseGUID, dto.RoomGUID, dto.downLoadUrl, dto.SmallImageUrl, dto.Type, dto.isMainPhoto, dto.CloudRenderID, dto.CloudRenderProgress));
    }

    /// <summary>
    /// Stores the pictures of a solution from its server details; they are finished pictures, so
    /// their render progress is 100.
    /// </summary>
    public void insertD3ProductScreenshotRelationshipDto(List<BuildingImages> images, string solutionGUID)
    {
        Write(conn =>
        {
            foreach (BuildingImages i in images)
            {
                Put(conn, "D3ProductScreenshotRelationshipDto", "Guid,HouseLayoutSolutionDtoGUID,roomGuid,downLoadUrl,SmallImageUrl,Type,isMainPhoto,CloudRenderID,CloudRenderProgress",
                    i.GUID, solutionGUID, i.RoomGUID, i.ImageURL, i.SmallImageURL, i.Type, i.IsMainImage, i.CloudRenderID ?? 0, 100);
            }
        });
    }

    /// <summary>
    /// Stores where a solution's house is; missing parts are stored empty.
    /// </summary>
    public void InsertLocation(BuildingAddress area)
    {
        if (area != null)
        {
            Write(conn => Put(conn, "HouseSolutionArea", "SolutionGUID,Province,City,County,HouseType,CommunityName",
                area.SolutionGUID, area.Province ?? "", area.City ?? "", area.County ?? "", area.HouseType.HasValue ? area.HouseType.ToString() : "", area.CommunityName ?? ""));
        }
    }

    /// <summary>
    /// Drops the logged calls of the previous user.
    /// </summary>
    public void ClearLogInfo()
    {
        Write(conn => Execute(conn, "delete from LogInfo"));
    }

    #endregion
}
