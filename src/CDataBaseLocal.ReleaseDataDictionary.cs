/*
 * Loads release data for a list of product IDs from the local database and returns it keyed by
 * each ID string, running every query of one call inside a single transaction on dbConn. The
 * shared dbCmd command and reader field carry every step, so each reader is closed before the next
 * ExecuteReader, and fnSetCommandWithID resets the command text and its single @id parameter
 * between parameterized queries. For each ID the product row is read first; only when it exists
 * are its model, textures, materials, shader sub-groups, category name, sort data and floor
 * texture data gathered and attached. Any exception closes an open reader, rolls the transaction
 * back and is rethrown, so the caller gets either the full dictionary or no result.
 */
using System;
using System.Collections.Generic;

public partial class CDataBaseLocal
{
    /// <summary>
    /// 通过产品序列号获取产品信息
    /// </summary>
    /// <param name="proIDs">产品序列号集合</param>
    /// <returns></returns>
    public Dictionary<string, Products> fnGetReleaseDataByIDs(List<string> proIDs)
    {
        // The command is created once from dbConn and then reused by every query in this method
        // and by fnSetCommandWithID.
        if (dbCmd == null)
        {
            dbCmd = dbConn.CreateCommand();
        }
        // The transaction is begun before the try block, so if BeginTransaction itself throws, no
        // rollback is attempted; every query below runs on this command under this transaction.
        dbCmd.Transaction = dbConn.BeginTransaction();
        // The timeout of 120 seconds applies to each ExecuteReader call separately, not to the
        // whole loop.
        dbCmd.CommandTimeout = 120;
        dbCmd.CommandType = System.Data.CommandType.Text;

        // Keys are the ID strings exactly as passed in; values are filled per ID inside the loop.
        Dictionary<string, Products> products = new Dictionary<string, Products>();

        try
        {
        // One pass per requested ID. A repeated ID makes Dictionary.Add throw ArgumentException on
        // its second pass, which rolls back and rethrows, so duplicates fail the whole call.
        foreach (var count in proIDs)
        {
            // Products with a null CategoryID or a null ImageURL are filtered out here and so are
            // handled like IDs that do not exist.
            string strSql = @"select Products.*,DownloadManagerList.DownloadStatus from Products left join DownloadManagerList on Products.ID = DownloadManagerList.ID where Products.CategoryID is not null and Products.ImageURL is not null and Products.ID = @id";
            // Set by the row loop below; decides whether the rest of the lookups run for this ID.
            bool mblnSearch = false;//是否有数据

            // Binds the current ID to @id; the same helper is used for each @id query in this
            // loop.
            fnSetCommandWithID(strSql, count);
            reader = dbCmd.ExecuteReader();

            // A single object per ID; every row returned below writes into this same instance.
            Products proTemp = new Products();

            // With the left join, several DownloadManagerList rows for one product give several
            // rows here; each overwrites the fields, so the last row's values remain.
            while (reader.Read())
            {
                mblnSearch = true;

                // The integer key is stored as its decimal string, e.g. 305 becomes "305", which
                // is the form later compared against other IDs.
                proTemp.ID = Convert.ToString(reader.GetInt32(reader.GetOrdinal("ID")));
                if (!reader.IsDBNull(reader.GetOrdinal("DefaultSpecification")))
                {
                    proTemp.DefaultSpecification = reader.GetString(reader.GetOrdinal("DefaultSpecification"));
                }
                // A null DefaultPriceID sets both the price ID and the final price to 0; otherwise
                // DefaultFinallyPrice is read as a double alongside it.
                if (reader.IsDBNull(reader.GetOrdinal("DefaultPriceID")))
                {
                    proTemp.DefaultPriceID = 0;//没有价格信息
                    proTemp.DefaultFinallyPrice = 0;
                }
                else
                {
                    proTemp.DefaultPriceID = reader.GetInt32(reader.GetOrdinal("DefaultPriceID"));//价格信息
                    proTemp.DefaultFinallyPrice = reader.GetDouble(reader.GetOrdinal("DefaultFinallyPrice"));//价格格式化信息
                }
                // Read without a null check; the WHERE clause already excludes rows whose
                // CategoryID is null.
                proTemp.CategoryID = reader.GetInt32(reader.GetOrdinal("CategoryID"));

                //产品名称
                if (!reader.IsDBNull(reader.GetOrdinal("Name")) && reader.GetDataTypeName(reader.GetOrdinal("Name")).ToLower() == "text")
                {
                    // Read only when the value is non-null and the column's declared type name,
                    // lowercased, is exactly "text"; any other type name, such as "varchar",
                    // leaves an empty string. The same test guards each text and URL column below.
                    proTemp.Name = reader.GetString(reader.GetOrdinal("Name"));
                }
                else
                {
                    proTemp.Name = "";
                }

                //单位
                if (!reader.IsDBNull(reader.GetOrdinal("Unit")) && reader.GetDataTypeName(reader.GetOrdinal("Unit")).ToLower() == "text")
                {
                    proTemp.Unit = reader.GetString(reader.GetOrdinal("Unit"));
                }
                else
                {
                    proTemp.Unit = "";
                }

                //材料
                if (reader.IsDBNull(reader.GetOrdinal("IsMaterial")))
                {
                    proTemp.IsMaterial = false;
                }
                else
                {
                    proTemp.IsMaterial = reader.GetBoolean(reader.GetOrdinal("IsMaterial"));
                }



                //图片路径（底）
                if (!reader.IsDBNull(reader.GetOrdinal("ImageURL")) && reader.GetDataTypeName(reader.GetOrdinal("ImageURL")).ToLower() == "text")
                {
                    proTemp.ImageURL = reader.GetString(reader.GetOrdinal("ImageURL"));
                }
                else
                {
                    proTemp.ImageURL = "";
                }

                //产品图片路径（底）
                if (!reader.IsDBNull(reader.GetOrdinal("SmallImageURL")) && reader.GetDataTypeName(reader.GetOrdinal("SmallImageURL")).ToLower() == "text")
                {
                    proTemp.SmallImageURL = reader.GetString(reader.GetOrdinal("SmallImageURL"));
                }
                else
                {
                    proTemp.SmallImageURL = "";
                }

                //按钮图片路径
                if (!reader.IsDBNull(reader.GetOrdinal("ButtonImageUrl")))
                {
                    // When ButtonImageUrl is null the property is not assigned and keeps whatever
                    // the new Products object started with.
                    proTemp.ButtonImageUrl = reader.GetString(reader.GetOrdinal("ButtonImageUrl"));
                }

                if (!reader.IsDBNull(reader.GetOrdinal("CanUseIn3D")))
                {
                    // Same rule as ButtonImageUrl: a null value leaves CanUseIn3D untouched.
                    proTemp.CanUseIn3D = reader.GetInt32(reader.GetOrdinal("CanUseIn3D"));
                }

                if (!reader.IsDBNull(reader.GetOrdinal("IsMiniVersion")))
                {
                    try
                    {
                        // Tried as a boolean first. If GetBoolean throws, the value is read as an
                        // integer where 0 means false and any other number true, e.g. 2 gives
                        // true; if that also throws, false is stored.
                        proTemp.isMiniVersion = reader.GetBoolean(reader.GetOrdinal("IsMiniVersion"));
                    }
                    catch
                    {
                        try
                        {
                            if (reader.GetInt32(reader.GetOrdinal("IsMiniVersion")) == 0)
                            {
                                proTemp.isMiniVersion = false;
                            }
                            else
                            {
                                proTemp.isMiniVersion = true;
                            }
                        }
                        catch
                        {
                            proTemp.isMiniVersion = false;
                        }
                    }
                }

                if (!reader.IsDBNull(reader.GetOrdinal("RenderCanPassLight")))
                {
                    try
                    {
                        // Same three-step conversion as IsMiniVersion: boolean, then integer with
                        // nonzero meaning true, then false on failure.
                        proTemp.RenderCanPassLight = reader.GetBoolean(reader.GetOrdinal("RenderCanPassLight"));
                    }
                    catch
                    {
                        try
                        {
                            if (reader.GetInt32(reader.GetOrdinal("RenderCanPassLight")) == 0)
                            {
                                proTemp.RenderCanPassLight = false;
                            }
                            else
                            {
                                proTemp.RenderCanPassLight = true;
                            }
                        }
                        catch
                        {
                            proTemp.RenderCanPassLight = false;
                        }
                    }
                }
            }

            // The reader must be closed before the shared command runs its next ExecuteReader.
            reader.Close();

            if (!mblnSearch)
            {
                // Not found: a default Products object is still added under the requested ID, and
                // no model, category, sort or floor data is loaded for it.
                products.Add(count, proTemp);
            }
            else
            {
                //获得的model
                strSql = @"select * from ProductModels where ProductModels.ProductID = @id";
                // Existence check only; the row contents are ignored and just set isHaveModel.
                fnSetCommandWithID(strSql, count);
                reader = dbCmd.ExecuteReader();

                var isHaveModel = false;

                while (reader.Read())
                {
                    isHaveModel = true;
                }

                reader.Close();


                if (isHaveModel)
                {

                    // Joined query for size data; only its first row is used, since both exits
                    // from the loop below break.
                    strSql = @"select * from Products inner join ProductModels on Products.ID = ProductModels.ProductID and Products.ID = @id";


                    fnSetCommandWithID(strSql, count);
                    reader = dbCmd.ExecuteReader();

                    // Exactly one model object is built per product in this method, even when the
                    // product has several ProductModels rows.
                    ProductModels modelTemp = new ProductModels();

                    while (reader.Read())
                    {
                        //model模型文件URL
                        if (!reader.IsDBNull(reader.GetOrdinal("U3DFileUrl")) && reader.GetDataTypeName(reader.GetOrdinal("U3DFileUrl")).ToLower() == "text")
                        {
                            modelTemp.U3DFileUrl = reader.GetString(reader.GetOrdinal("U3DFileUrl"));
                        }
                        else
                        {
                            modelTemp.U3DFileUrl = "";
                        }

                        //model平面图URL
                        if (!reader.IsDBNull(reader.GetOrdinal("PlanformUrl")) && reader.GetDataTypeName(reader.GetOrdinal("PlanformUrl")).ToLower() == "text")
                        {
                            modelTemp.PlanformUrl = reader.GetString(reader.GetOrdinal("PlanformUrl"));
                        }
                        else
                        {
                            modelTemp.PlanformUrl = "";
                        }


                        //modeln模型文件大小
                        if (!reader.IsDBNull(reader.GetOrdinal("U3DFileResourceSize")))
                        {
                            modelTemp.U3DFileResourceSize = reader.GetInt32(reader.GetOrdinal("U3DFileResourceSize"));
                        }
                        else
                        {
                            modelTemp.U3DFileResourceSize = 0;
                        }


                        //model模型长度
                        modelTemp.Length = reader.GetInt32(reader.GetOrdinal("Length"));

                        // The Width column is stored in the field named Weight, here and in
                        // ProductWeight below.
                        modelTemp.Weight = reader.GetInt32(reader.GetOrdinal("Width"));


                        //model模型高度
                        modelTemp.Height = reader.GetInt32(reader.GetOrdinal("Height"));



                        //产品长度
                        modelTemp.ProductLength = reader.GetInt32(reader.GetOrdinal("Length"));

                        //产品宽度
                        modelTemp.ProductWeight = reader.GetInt32(reader.GetOrdinal("Width"));

                        //产品高度
                        modelTemp.ProductHeight = reader.GetInt32(reader.GetOrdinal("Height"));



                        // The product dimensions default to the model's Length, Width and Height
                        // and are replaced only by non-null product-specific columns, e.g. Length
                        // 1200 with ProductLength null keeps 1200, while ProductLength 1000 gives
                        // 1000.
                        if (!reader.IsDBNull(reader.GetOrdinal("ProductLength")))
                        {
                            modelTemp.ProductLength = reader.GetInt32(reader.GetOrdinal("ProductLength"));
                        }

                        if (!reader.IsDBNull(reader.GetOrdinal("ProductWidth")))
                        {
                            modelTemp.ProductWeight = reader.GetInt32(reader.GetOrdinal("ProductWidth"));
                        }

                        if (reader.IsDBNull(reader.GetOrdinal("ProductHeight")))
                        {
                            // A null ProductHeight leaves ProductHeight equal to Height and ends
                            // the loop after the first row.
                            break;
                        }

                        modelTemp.ProductHeight = reader.GetInt32(reader.GetOrdinal("ProductHeight"));



                        // Ends after the first row in the normal case too.
                        break;

                    }

                    reader.Close();

                    // The model's own ID comes from the first ProductModels row for this product
                    // and is later matched against ModelID columns.
                    strSql = @"select * from ProductModels where ProductModels.ProductID = @id";


                    fnSetCommandWithID(strSql, count);
                    reader = dbCmd.ExecuteReader();

                    while (reader.Read())
                    {

                        //模型的ID
                        modelTemp.ID = Convert.ToString(reader.GetInt32(reader.GetOrdinal("ID")));

                        break;
                    }

                    // Added even when the joined query returned no row, in which case the model
                    // keeps only default field values apart from its ID.
                    proTemp.ModelList.Add(modelTemp);

                    reader.Close();

                    //所有的models集合
                    var modelIDS = "(";
                    // Builds an SQL IN list from the model IDs, e.g. models "7" and "9" give
                    // "(7,9)" and a single model "7" gives "(7)".
                    for (int j = 0; j < proTemp.ModelList.Count; j++)
                    {
                        ProductModels modelO = proTemp.ModelList[j];
                        if (j == proTemp.ModelList.Count - 1)
                        {
                            modelIDS += modelO.ID + ")";
                        }
                        else
                        {
                            modelIDS += modelO.ID + ",";
                        }
                    }

                    // With no models the list would stay "(" and the IN clauses below would be
                    // incomplete, so textures and materials are only queried when at least one
                    // model exists.
                    if (proTemp.ModelList.Count > 0)
                    {
                        //获得该model的textures
                        strSql = @"select * from ProductModelTextures where ProductModelTextures.ModelID in " + modelIDS;
                        // The ID list is part of the statement text, so CommandText is set
                        // directly instead of through fnSetCommandWithID.
                        dbCmd.CommandText = strSql;
                        reader = dbCmd.ExecuteReader();

                        while (reader.Read())
                        {
                            // A new texture object per row, later attached to its owning model.
                            ProductModelTextures modelMakeUpTemp = new ProductModelTextures();

                            //主键
                            modelMakeUpTemp.ID = Convert.ToString(reader.GetInt32(reader.GetOrdinal("ID")));

                            //带U3d基础色修饰的模型URL
                            if (!reader.IsDBNull(reader.GetOrdinal("ImageU3DUrl")) && reader.GetDataTypeName(reader.GetOrdinal("ImageU3DUrl")).ToLower() == "text")
                            {
                                modelMakeUpTemp.ImageU3DUrl = reader.GetString(reader.GetOrdinal("ImageU3DUrl"));
                            }
                            else
                            {
                                modelMakeUpTemp.ImageU3DUrl = "";
                            }



                            //带U3d基础色修饰的模型大小
                            if (!reader.IsDBNull(reader.GetOrdinal("ImageU3DFileResourceSize")))
                            {
                                modelMakeUpTemp.ImageU3DFileResourceSize = reader.GetInt32(reader.GetOrdinal("ImageU3DFileResourceSize"));
                            }
                            else
                            {
                                // Missing sizes are stored as 0 here and in each size column
                                // below; missing URLs as an empty string.
                                modelMakeUpTemp.ImageU3DFileResourceSize = 0;
                            }


                            //带U3d基础色修饰的小图模型URL
                            if (!reader.IsDBNull(reader.GetOrdinal("SmallImageU3DUrl")) && reader.GetDataTypeName(reader.GetOrdinal("SmallImageU3DUrl")).ToLower() == "text")
                            {
                                modelMakeUpTemp.smallImageU3DUrl = reader.GetString(reader.GetOrdinal("SmallImageU3DUrl"));
                            }
                            else
                            {
                                modelMakeUpTemp.smallImageU3DUrl = "";
                            }


                            //带U3d基础色修饰的小图模型大小
                            if (!reader.IsDBNull(reader.GetOrdinal("SmallImageU3DFileRescourceSize")))
                            {
                                modelMakeUpTemp.smallImageU3DUrlResourceSize = reader.GetInt32(reader.GetOrdinal("SmallImageU3DFileRescourceSize"));
                            }
                            else
                            {
                                modelMakeUpTemp.smallImageU3DUrlResourceSize = 0;
                            }


                            //基本模型的URL
                            if (!reader.IsDBNull(reader.GetOrdinal("NormalU3DUrl")) && reader.GetDataTypeName(reader.GetOrdinal("NormalU3DUrl")).ToLower() == "text")
                            {
                                modelMakeUpTemp.NormalU3DUrl = reader.GetString(reader.GetOrdinal("NormalU3DUrl"));
                            }
                            else
                            {
                                modelMakeUpTemp.NormalU3DUrl = "";
                            }


                            //基本模型的大小
                            if (!reader.IsDBNull(reader.GetOrdinal("NormalU3DFileSizeByte")))
                            {
                                modelMakeUpTemp.NormalU3DFileSizeByte = reader.GetInt32(reader.GetOrdinal("NormalU3DFileSizeByte"));
                            }
                            else
                            {
                                modelMakeUpTemp.NormalU3DFileSizeByte = 0;
                            }

                            //图片URL
                            if (!reader.IsDBNull(reader.GetOrdinal("ImageTexureUrl")) && reader.GetDataTypeName(reader.GetOrdinal("ImageTexureUrl")).ToLower() == "text")
                            {
                                modelMakeUpTemp.ImageTextureUrl = reader.GetString(reader.GetOrdinal("ImageTexureUrl"));
                            }
                            else
                            {
                                modelMakeUpTemp.ImageTextureUrl = "";
                            }




                            //图片资源文件的大小
                            if (!reader.IsDBNull(reader.GetOrdinal("ImageTextureFileResourceSize")))
                            {
                                modelMakeUpTemp.ImageTextureFileSizeByte = reader.GetInt32(reader.GetOrdinal("ImageTextureFileResourceSize"));
                            }
                            else
                            {
                                modelMakeUpTemp.ImageTextureFileSizeByte = 0;
                            }



                            //小图图片的URL
                            if (!reader.IsDBNull(reader.GetOrdinal("SmallImageTexureUrl")) && reader.GetDataTypeName(reader.GetOrdinal("SmallImageTexureUrl")).ToLower() == "text")
                            {
                                modelMakeUpTemp.SmallImageTextureUrl = reader.GetString(reader.GetOrdinal("SmallImageTexureUrl"));
                            }
                            else
                            {
                                modelMakeUpTemp.SmallImageTextureUrl = "";
                            }


                            //小图的图片资源文件的大小
                            if (!reader.IsDBNull(reader.GetOrdinal("SmallImageTexureFileRescourceSize")))
                            {
                                modelMakeUpTemp.SmallImageTextureFileSizeByte = reader.GetInt32(reader.GetOrdinal("SmallImageTexureFileRescourceSize"));
                            }
                            else
                            {
                                modelMakeUpTemp.SmallImageTextureFileSizeByte = 0;
                            }



                            //原始尺寸URL
                            if (!reader.IsDBNull(reader.GetOrdinal("WrapperUrl")) && reader.GetDataTypeName(reader.GetOrdinal("WrapperUrl")).ToLower() == "text")
                            {
                                modelMakeUpTemp.WrapperUrl = reader.GetString(reader.GetOrdinal("WrapperUrl"));
                            }
                            else
                            {
                                modelMakeUpTemp.WrapperUrl = "";
                            }


                            //原始尺寸资源文件大小
                            if (!reader.IsDBNull(reader.GetOrdinal("WrapperFileResourceSize")))
                            {
                                modelMakeUpTemp.WrapperFileSizeByte = reader.GetInt32(reader.GetOrdinal("WrapperFileResourceSize"));
                            }
                            else
                            {
                                modelMakeUpTemp.WrapperFileSizeByte = 0;
                            }



                            //小图原始尺寸URL
                            if (!reader.IsDBNull(reader.GetOrdinal("SmallWrapperUrl")) && reader.GetDataTypeName(reader.GetOrdinal("SmallWrapperUrl")).ToLower() == "text")
                            {
                                modelMakeUpTemp.SmallWrapperUrl = reader.GetString(reader.GetOrdinal("SmallWrapperUrl"));
                            }
                            else
                            {
                                modelMakeUpTemp.SmallWrapperUrl = "";
                            }

                            //小图原始尺寸资源大小
                            if (!reader.IsDBNull(reader.GetOrdinal("SmallWrapperFileResourceSize")))
                            {
                                modelMakeUpTemp.SmallWrapperFileSizeByte = reader.GetInt32(reader.GetOrdinal("SmallWrapperFileResourceSize"));
                            }
                            else
                            {
                                modelMakeUpTemp.SmallWrapperFileSizeByte = 0;
                            }

                            //宽度
                            if (reader.IsDBNull(reader.GetOrdinal("Width")))
                            {
                                // Null Width or Height for a texture is stored as 0.
                                modelMakeUpTemp.Width = 0;
                            }
                            else
                            {
                                modelMakeUpTemp.Width = reader.GetInt32(reader.GetOrdinal("Width"));
                            }


                            //高度
                            if (reader.IsDBNull(reader.GetOrdinal("Height")))
                            {
                                modelMakeUpTemp.Height = 0;
                            }
                            else
                            {
                                modelMakeUpTemp.Height = reader.GetInt32(reader.GetOrdinal("Height"));
                            }


                            //产品id
                            modelMakeUpTemp.ProductID = Convert.ToString(reader.GetInt32(reader.GetOrdinal("ProductID")));

                            //从属于哪个模型
                            var isBelongToModelID = Convert.ToString(reader.GetInt32(reader.GetOrdinal("ModelID")));

                            // Each texture goes to the first model whose ID string equals the
                            // row's ModelID, e.g. ModelID 9 goes to the model with ID "9"; a row
                            // whose ModelID matches no model is dropped.
                            for (int j = 0; j < proTemp.ModelList.Count; j++)
                            {
                                ProductModels modelO = proTemp.ModelList[j];
                                if (modelO.ID == isBelongToModelID)
                                {
                                    modelO.ModelMakeUPList.Add(modelMakeUpTemp);
                                    break;
                                }
                            }
                        }

                        reader.Close();

                        //获取材质
                        strSql = @"select * from ProductModelMaterials where ModelID in " + modelIDS;
                        dbCmd.CommandText = strSql;
                        reader = dbCmd.ExecuteReader();

                        while (reader.Read())
                        {
                            // ID, ProductID, ModelID, Name and RGBAColor are read without null
                            // checks, unlike the optional columns below.
                            ProductMaterial productMaterialTemp = new ProductMaterial();

                            //主键
                            productMaterialTemp.ID = reader.GetInt32(reader.GetOrdinal("ID"));

                            //属于哪个产品
                            productMaterialTemp.ProductID = reader.GetInt32(reader.GetOrdinal("ProductID"));

                            //属于哪个模型
                            productMaterialTemp.ModelID = reader.GetInt32(reader.GetOrdinal("ModelID"));

                            //名字
                            productMaterialTemp.Name = reader.GetString(reader.GetOrdinal("Name"));

                            //这个材质引用了哪个贴图
                            try
                            {
                                productMaterialTemp.ModelTextureID = (int?)(reader.GetInt32(reader.GetOrdinal("ModelTextureID")));
                            }
                            catch
                            {
                                //这个值为空的情况下
                                productMaterialTemp.ModelTextureID = 0;
                            }


                            //RGBA颜色
                            productMaterialTemp.RGBAColor = reader.GetString(reader.GetOrdinal("RGBAColor"));



                            if (!reader.IsDBNull(reader.GetOrdinal("HSVString")))
                            {
                                productMaterialTemp.HSVString = reader.GetString(reader.GetOrdinal("HSVString"));
                            }
                            else
                            {
                                // A null HSV value is stored as the marker text "NOHSVString",
                                // while a null UV value becomes an empty string.
                                productMaterialTemp.HSVString = "NOHSVString";
                            }

                            //贴图UV信息
                            if (!reader.IsDBNull(reader.GetOrdinal("TextureUVString")))
                            {
                                productMaterialTemp.TextureUVString = reader.GetString(reader.GetOrdinal("TextureUVString"));
                            }
                            else
                            {
                                productMaterialTemp.TextureUVString = "";
                            }

                            //为对应的模型添加对应的材质
                            var isBelongToModelID = Convert.ToString(productMaterialTemp.ModelID);
                            // Materials are matched to models by the string form of their integer
                            // ModelID, the same comparison used for textures.
                            for (int j = 0; j < proTemp.ModelList.Count; j++)
                            {
                                ProductModels modelO = proTemp.ModelList[j];
                                if (modelO.ID == isBelongToModelID)
                                {
                                    // The material list is created on first use when it is null;
                                    // the texture list ModelMakeUPList is used without such a
                                    // check.
                                    if (modelO.ModelMaterialList == null)
                                    {
                                        modelO.ModelMaterialList = new List<ProductMaterial>();
                                    }

                                    modelO.ModelMaterialList.Add(productMaterialTemp);
                                    break;
                                }
                            }
                        }

                        reader.Close();

                    }

                    //获得的modelT里面的textures
                    var modelTextureIDS = "(";
                    // Ends true as soon as any model holds at least one texture; with no textures
                    // at all, shader sub-groups are not queried.
                    var isContainsTextures2 = false;
                    for (int i = 0; i < proTemp.ModelList.Count; i++)
                    {
                        ProductModels modelO = proTemp.ModelList[i];

                        for (int j = 0; j < modelO.ModelMakeUPList.Count; j++)
                        {
                            ProductModelTextures makeUpO = modelO.ModelMakeUPList[j];
                            if (i == proTemp.ModelList.Count - 1 && j == modelO.ModelMakeUPList.Count - 1)
                            {
                                isContainsTextures2 = true;
                                modelTextureIDS += makeUpO.ID + ")";
                            }
                            else
                            {
                                isContainsTextures2 = true;
                                modelTextureIDS += makeUpO.ID + ",";
                            }
                        }
                    }


                    if (isContainsTextures2)
                    {
                        // Sub-groups are selected by the model ID list built earlier and then
                        // distributed to the textures of the matching model.
                        strSql = @"select * from ProductModelSubGroups where ProductModelSubGroups.ModelID in " + modelIDS;
                        dbCmd.CommandText = strSql;
                        reader = dbCmd.ExecuteReader();

                        while (reader.Read())
                        {
                            // One sub-group object per row, with empty strings and 0 for missing
                            // code, URL and size.
                            ProductModelSubGroups subroupTemp = new ProductModelSubGroups();

                            //群组Code
                            if (!reader.IsDBNull(reader.GetOrdinal("Code")) && reader.GetDataTypeName(reader.GetOrdinal("Code")).ToLower() == "text")
                            {
                                subroupTemp.Code = reader.GetString(reader.GetOrdinal("Code"));
                            }
                            else
                            {
                                subroupTemp.Code = "";
                            }

                            //群组的URl
                            if (!reader.IsDBNull(reader.GetOrdinal("ShaderUrl")) && reader.GetDataTypeName(reader.GetOrdinal("ShaderUrl")).ToLower() == "text")
                            {
                                subroupTemp.ShaderUrl = reader.GetString(reader.GetOrdinal("ShaderUrl"));
                            }
                            else
                            {
                                subroupTemp.ShaderUrl = "";
                            }
                            //群组的大小
                            if (!reader.IsDBNull(reader.GetOrdinal("ShaderFileResourceSize")))
                            {
                                subroupTemp.ShaderFileResourceSize = reader.GetInt32(reader.GetOrdinal("ShaderFileResourceSize"));
                            }
                            else
                            {
                                subroupTemp.ShaderFileResourceSize = 0;
                            }

                            //根据modelid来判断所属的贴图
                            var isBelongToModelID = Convert.ToString(reader.GetInt32(reader.GetOrdinal("ModelID")));

                            // Set once a texture of the matching model receives this sub-group, so
                            // the outer loop stops after that model.
                            bool isBreak = false;


                            for (int i = 0; i < proTemp.ModelList.Count; i++)
                            {
                                ProductModels modelO = proTemp.ModelList[i];
                                for (int j = 0; j < modelO.ModelMakeUPList.Count; j++)
                                {
                                    ProductModelTextures textureO = modelO.ModelMakeUPList[j];
                                    // Each sub-group goes to every texture of the model whose ID
                                    // equals the sub-group's ModelID. The flag and the outer
                                    // break stop the search after that model.
                                    if (modelO.ID == isBelongToModelID)
                                    {
                                        textureO.TextureList.Add(subroupTemp);
                                        isBreak = true;
                                    }
                                }

                                if (isBreak)
                                {
                                    break;
                                }
                            }

                            
                        }

                        // Closed before the category query reuses the shared command.
                        reader.Close();
                    }

                }

                //获得产品的分类属于什么
                strSql = @"select * from D3ProductCategory where id = '" + proTemp.CategoryID.ToString() + "'";

                // This statement inlines the CategoryID as a quoted literal, e.g. 12 gives "where
                // id = '12'", so the leftover @id parameter is cleared first; it runs whether or
                // not the product has models.
                dbCmd.Parameters.Clear();
                dbCmd.CommandText = strSql;
                reader = dbCmd.ExecuteReader();

                // mValue is written first and value then overwrites it, so after each row
                // categoryName holds the value column's text, or "" when that column is null or
                // not text. With several rows the last wins; with none, categoryName is not
                // assigned.
                while (reader.Read())
                {
                    //分类名称（中文）
                    if (!reader.IsDBNull(reader.GetOrdinal("mValue")) && reader.GetDataTypeName(reader.GetOrdinal("mValue")).ToLower() == "text")
                    {
                        proTemp.categoryName = reader.GetString(reader.GetOrdinal("mValue"));
                    }
                    else
                    {
                        proTemp.categoryName = "";
                    }
                    //分类名称
                    if (!reader.IsDBNull(reader.GetOrdinal("value")) && reader.GetDataTypeName(reader.GetOrdinal("value")).ToLower() == "text")
                    {
                        proTemp.categoryName = reader.GetString(reader.GetOrdinal("value"));
                    }
                    else
                    {
                        proTemp.categoryName = "";
                    }
                }

                reader.Close();

                // 获得产品对应的sort信息
                proTemp.proSort = fnGetProductSort(count);

                // Filled by fnGetFloorTextureDownLoadUrl for the same product ID while the
                // transaction is still open; the four out values are copied onto the product
                // unchanged.
                string floorDownloadUrl;

                string LoadWrapperUrl;
                
                int size, cornerResourceSize;
                //获得地面贴图的URL
                fnGetFloorTextureDownLoadUrl(count,out floorDownloadUrl, out size, out LoadWrapperUrl, out cornerResourceSize);

                // Floor texture URL and its size come from the first and second out parameters.
                proTemp.FloorTexturedownloadURL = floorDownloadUrl;
                proTemp.FloorTextureResourceSize = size;

                //增加边角的内容
                proTemp.AroundCornerURL = LoadWrapperUrl;
                // Corner data comes from the LoadWrapperUrl and cornerResourceSize out parameters.
                proTemp.AroundCornerResourceSize = cornerResourceSize;

                // Only reached for found products; the not-found path adds its placeholder
                // earlier.
                products.Add(count, proTemp);
            }
        }
        
        // Committed only after every ID succeeds; a failure on any ID discards all of them.
        dbCmd.Transaction.Commit();
        }
        catch
        {
            // reader is a field, so it can still be open if the exception came in the middle of a
            // read; it is closed before the rollback.
            if (reader != null && !reader.IsClosed)
            {
                reader.Close();
            }
            // Rolls back every statement run in this call, then rethrow keeps the original
            // exception and stack trace for the caller.
            dbCmd.Transaction.Rollback();
            throw;
        }
        
        // Holds one entry per requested ID, including default placeholders for IDs not found.
        return products;

    }

    /// <summary>
    /// 设置带产品序列号参数的查询语句
    /// </summary>
    private void fnSetCommandWithID(string strSql, string id)
    {
        // Clearing first keeps exactly one @id on the command, since the same command object is
        // reused for every query.
        dbCmd.Parameters.Clear();
        dbCmd.CommandText = strSql;
        // CreateParameter gives a parameter of the connection's own provider type, so the helper
        // works with any ADO.NET command.
        System.Data.IDbDataParameter idParam = dbCmd.CreateParameter();
        idParam.ParameterName = "@id";
        // A null ID is bound as DBNull.Value; under standard SQL "= @id" with a null never
        // matches, so such an ID finds no rows.
        idParam.Value = (object)id ?? DBNull.Value;
        dbCmd.Parameters.Add(idParam);
    }
}
