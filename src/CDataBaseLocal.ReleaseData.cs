/*
 * Builds a product record from a local database for a given product ID, along with its model,
 * texture sets, materials, shader groups, category name and related data, and also offers three
 * smaller lookups: category text by ID, a relation record by product ID and a category ID by
 * property. Every method shares the partial class's single command object dbCmd and reader field,
 * creating dbCmd from dbConn on first use. Each query follows the same cycle: set CommandText, add
 * parameters through fnSetParameter, execute, read, close the reader, then clear Parameters.
 * fnGetReleaseData chains about eight such queries in a fixed order, with later ones depending on
 * IDs gathered by earlier ones.
 */
using System.Collections.Generic;
using System.Data;
using UnityEngine;
using System;

public partial class CDataBaseLocal
{
    /// <summary>
    /// Appends one named parameter to the shared command. It never removes existing ones, so
    /// callers clear Parameters before each new query; otherwise a later query would carry stale
    /// parameters with the same name.
    /// </summary>
    private void fnSetParameter(string name, object value)
    {
        IDbDataParameter param = this.dbCmd.CreateParameter();
        param.ParameterName = name;
        // ADO.NET stands for SQL NULL with DBNull.Value rather than a C# null, so a null value
        // here binds as a database NULL.
        param.Value = value ?? DBNull.Value;
        this.dbCmd.Parameters.Add(param);
    }

    /// <summary>
    /// Returns a Products object that is always non-null. If no product row matches, it comes back
    /// with only its constructor defaults and none of the follow-up queries run. roomProModelID
    /// narrows the model lookup to one ProductModels row, and roomProMakeupID moves that texture
    /// set to the front of the model's list.
    /// </summary>
    public Products fnGetReleaseData(string strProductID, string roomProModelID = null, string roomProMakeupID = null)
    {
        // The WHERE clause drops products with no CategoryID or no ImageURL, so such products
        // count as not found. The left join keeps products that have no DownloadManagerList row.
        string strQry = "select Products.*,DownloadManagerList.DownloadStatus from Products left join DownloadManagerList on Products.ID = DownloadManagerList.ID where Products.CategoryID is not null and Products.ImageURL is not null and Products.ID = @ProductID";
        bool ret = false;
        // dbCmd is created lazily and then reused by every later query in this class, so it holds
        // state from whichever method ran before.
        if (this.dbCmd == null)
        {
            this.dbCmd = this.dbConn.CreateCommand();
        }
        // Clears any parameters left by an earlier call before this query's @ProductID is added.
        this.dbCmd.Parameters.Clear();
        this.dbCmd.CommandText = strQry;
        fnSetParameter("@ProductID", strProductID);
        this.reader = this.dbCmd.ExecuteReader();
        // The object is created before reading, so a lookup with no match still returns a default
        // instance instead of null.
        Products oProducts = new Products();
        // If the left join returns several rows for one ID, each row overwrites the same fields
        // and the last row's values remain. Fields that are null in the last row keep the values
        // set by an earlier row.
        while (reader.Read())
        {
            ret = true;
            // The integer ID is kept as a string, and later code compares model IDs as strings in
            // the same way.
            oProducts.ID = reader.GetInt32(reader.GetOrdinal("ID")).ToString();
            if (!reader.IsDBNull(reader.GetOrdinal("ModelLength")))
            {
                oProducts.ModelLength = reader.GetInt32(reader.GetOrdinal("ModelLength"));
            }
            if (!reader.IsDBNull(reader.GetOrdinal("ModelWidth")))
            {
                oProducts.ModelWidth = reader.GetInt32(reader.GetOrdinal("ModelWidth"));
            }
            if (!reader.IsDBNull(reader.GetOrdinal("ModelHeight")))
            {
                oProducts.ModelHeight = reader.GetInt32(reader.GetOrdinal("ModelHeight"));
            }
            if (!reader.IsDBNull(reader.GetOrdinal("DefaultSpecification")))
            {
                oProducts.DefaultSpecification = reader.GetString(reader.GetOrdinal("DefaultSpecification"));
            }
            // The price pair is read together: a non-null DefaultPriceID implies
            // DefaultFinallyPrice is read as a double with no null check; otherwise both are set
            // to zero.
            if (!reader.IsDBNull(reader.GetOrdinal("DefaultPriceID")))
            {
                oProducts.DefaultPriceID = reader.GetInt32(reader.GetOrdinal("DefaultPriceID"));
                oProducts.DefaultFinallyPrice = reader.GetDouble(reader.GetOrdinal("DefaultFinallyPrice"));
            }
            else
            {
                oProducts.DefaultPriceID = 0;
                oProducts.DefaultFinallyPrice = 0;
            }
            // CategoryID is read with no null check, which the query's "is not null" filter
            // allows; the category lookup near the end uses it.
            oProducts.CategoryID = reader.GetInt32(reader.GetOrdinal("CategoryID"));
            // Text columns are copied only when the provider reports the column type name as
            // "text" (in any case). A null value or any other type name yields an empty string,
            // not null.
            if (!reader.IsDBNull(reader.GetOrdinal("Name"))
                && reader.GetDataTypeName(reader.GetOrdinal("Name")).ToLower() == "text")
            {
                oProducts.Name = reader.GetString(reader.GetOrdinal("Name"));
            }
            else
            {
                oProducts.Name = "";
            }
            if (!reader.IsDBNull(reader.GetOrdinal("Unit"))
                && reader.GetDataTypeName(reader.GetOrdinal("Unit")).ToLower() == "text")
            {
                oProducts.Unit = reader.GetString(reader.GetOrdinal("Unit"));
            }
            else
            {
                oProducts.Unit = "";
            }
            if (!reader.IsDBNull(reader.GetOrdinal("IsMaterial")))
            {
                oProducts.IsMaterial = reader.GetBoolean(reader.GetOrdinal("IsMaterial"));
            }
            else
            {
                oProducts.IsMaterial = false;
            }
            if (!reader.IsDBNull(reader.GetOrdinal("ImageURL"))
                && reader.GetDataTypeName(reader.GetOrdinal("ImageURL")).ToLower() == "text")
            {
                oProducts.ImageURL = reader.GetString(reader.GetOrdinal("ImageURL"));
            }
            else
            {
                oProducts.ImageURL = "";
            }
            if (!reader.IsDBNull(reader.GetOrdinal("SmallImageURL"))
                && reader.GetDataTypeName(reader.GetOrdinal("SmallImageURL")).ToLower() == "text")
            {
                oProducts.SmallImageURL = reader.GetString(reader.GetOrdinal("SmallImageURL"));
            }
            else
            {
                oProducts.SmallImageURL = "";
            }
            if (!reader.IsDBNull(reader.GetOrdinal("ButtonImageUrl")))
            {
                oProducts.ButtonImageUrl = reader.GetString(reader.GetOrdinal("ButtonImageUrl"));
            }
            if (!reader.IsDBNull(reader.GetOrdinal("CanUseIn3D")))
            {
                oProducts.CanUseIn3D = reader.GetInt32(reader.GetOrdinal("CanUseIn3D"));
            }
            // The flag may be stored as a boolean or as an integer. GetBoolean is tried first; if
            // it throws, GetInt32 is tried, where 0 gives false and any other value gives true; if
            // both throw, the result is false. A null column leaves the field untouched.
            if (!reader.IsDBNull(reader.GetOrdinal("IsMiniVersion")))
            {
                try
                {
                    oProducts.isMiniVersion = reader.GetBoolean(reader.GetOrdinal("IsMiniVersion"));
                }
                catch
                {
                    // Example: a stored value of 2 that GetBoolean rejects still gives
                    // isMiniVersion = true through this integer branch.
                    try
                    {
                        if (reader.GetInt32(reader.GetOrdinal("IsMiniVersion")) == 0)
                        {
                            oProducts.isMiniVersion = false;
                        }
                        else
                        {
                            oProducts.isMiniVersion = true;
                        }
                    }
                    catch
                    {
                        oProducts.isMiniVersion = false;
                    }
                }
            }
            // Same boolean, then integer, then false fallback as IsMiniVersion, applied to
            // RenderCanPassLight.
            if (!reader.IsDBNull(reader.GetOrdinal("RenderCanPassLight")))
            {
                try
                {
                    oProducts.RenderCanPassLight = reader.GetBoolean(reader.GetOrdinal("RenderCanPassLight"));
                    
                }
                catch
                {
                    try
                    {
                        if (reader.GetInt32(reader.GetOrdinal("RenderCanPassLight")) == 0)
                        {
                            oProducts.RenderCanPassLight = false;
                        }
                        else
                        {
                            oProducts.RenderCanPassLight = true;
                        }
                    }
                    catch
                    {
                        oProducts.RenderCanPassLight = false;
                    }
                }
            }
        }
        // The reader has to be closed before the shared command runs the next query; Parameters
        // are cleared so that the next query's @ProductID is the only one bound.
        reader.Close();
        this.dbCmd.Parameters.Clear();
        // Every remaining query runs only when the product row was found, so for an unknown
        // product the method returns right after the first query.
        if (ret == true)
        {
            // get 签名
            string strQuery = "select * from ProductModels where ProductModels.ProductID = @ProductID";
            // This probe only checks whether any ProductModels row exists for the product. The
            // loop reads no columns and just sets the flag.
            this.dbCmd.CommandText = strQuery;
            fnSetParameter("@ProductID", strProductID);
            this.reader = this.dbCmd.ExecuteReader();
            bool hasQianmingOnSQL = false;
            while (reader.Read())
            {
                hasQianmingOnSQL = true;
            }
            reader.Close();
            this.dbCmd.Parameters.Clear();

            // Model, texture, material and shader data are loaded only when at least one
            // ProductModels row exists; category, sort and floor-texture data are loaded either
            // way.
            if (hasQianmingOnSQL == true)
            {
                string strQryKuangJia = "select * from Products inner join ProductModels on Products.ID = ProductModels.ProductID and Products.ID = @ProductID";
                // With a non-empty roomProModelID the join also requires ProductModels.ID to
                // match, so the chosen model is loaded instead of whichever row comes first.
                if (!String.IsNullOrEmpty(roomProModelID))
                {
                    strQryKuangJia = "select * from Products inner join ProductModels on Products.ID = ProductModels.ProductID and Products.ID = @ProductID and ProductModels.ID = @ModelID";
                }
                this.dbCmd.CommandText = strQryKuangJia;
                fnSetParameter("@ProductID", strProductID);
                if (!String.IsNullOrEmpty(roomProModelID))
                {
                    fnSetParameter("@ModelID", roomProModelID);
                }
                this.reader = this.dbCmd.ExecuteReader();
                ProductModels pm = new ProductModels();
                // Only the first row is used because of the break at the end. Columns named ID,
                // Length, Width and Height are looked up by name on a select * over two joined
                // tables, so which table's column GetOrdinal resolves to is up to the provider.
                while (reader.Read())
                {
                    pm.ID = reader.GetInt32(reader.GetOrdinal("ID")).ToString();
                    if (!reader.IsDBNull(reader.GetOrdinal("U3DFileUrl"))
                        && reader.GetDataTypeName(reader.GetOrdinal("U3DFileUrl")).ToLower() == "text")
                    {
                        pm.U3DFileUrl = reader.GetString(reader.GetOrdinal("U3DFileUrl"));
                    }
                    else
                    {
                        pm.U3DFileUrl = "";
                    }
                    if (!reader.IsDBNull(reader.GetOrdinal("PlanformUrl"))
                        && reader.GetDataTypeName(reader.GetOrdinal("PlanformUrl")).ToLower() == "text")
                    {
                        pm.PlanformUrl = reader.GetString(reader.GetOrdinal("PlanformUrl"));
                    }
                    else
                    {
                        pm.PlanformUrl = "";
                    }
                    if (!reader.IsDBNull(reader.GetOrdinal("U3DFileResourceSize")))
                    {
                        pm.U3DFileResourceSize = reader.GetInt32(reader.GetOrdinal("U3DFileResourceSize")); ;
                    }
                    else
                    {
                        pm.U3DFileResourceSize = 0;
                    }
                    // Length, Width and Height are read with no null check. The Width column is
                    // stored in the fields named Weight and ProductWeight.
                    pm.Length = reader.GetInt32(reader.GetOrdinal("Length"));
                    pm.Weight = reader.GetInt32(reader.GetOrdinal("Width"));
                    pm.Height = reader.GetInt32(reader.GetOrdinal("Height"));
                    // The Product* dimensions first copy the model dimensions, then the next three
                    // blocks replace them when the ProductLength, ProductWidth and ProductHeight
                    // columns are not null. Example: Length 800 and ProductLength null give
                    // ProductLength 800; ProductLength 750 gives 750.
                    pm.ProductLength = reader.GetInt32(reader.GetOrdinal("Length"));
                    pm.ProductWeight = reader.GetInt32(reader.GetOrdinal("Width"));
                    pm.ProductHeight = reader.GetInt32(reader.GetOrdinal("Height"));
                    if (!reader.IsDBNull(reader.GetOrdinal("ProductLength")))
                    {
                        pm.ProductLength = reader.GetInt32(reader.GetOrdinal("ProductLength"));
                    }
                    if (!reader.IsDBNull(reader.GetOrdinal("ProductWidth")))
                    {
                        pm.ProductWeight = reader.GetInt32(reader.GetOrdinal("ProductWidth"));
                    }
                    if (!reader.IsDBNull(reader.GetOrdinal("ProductHeight")))
                    {
                        pm.ProductHeight = reader.GetInt32(reader.GetOrdinal("ProductHeight"));
                    }
                    // Stops after the first row, so at most one ProductModels object is built even
                    // when the product has several models.
                    break;
                }

                reader.Close();
                this.dbCmd.Parameters.Clear();

                // Re-reads the ID from ProductModels alone with the same filters and overwrites
                // pm.ID with the first row's value, so the ID comes from ProductModels and not
                // from the joined select * above.
                string strQryQianming = "select ID from ProductModels where ProductModels.ProductID = @ProductID";
                if (!String.IsNullOrEmpty(roomProModelID))
                {
                    strQryQianming = "select ID from ProductModels where ProductModels.ProductID = @ProductID and ProductModels.ID = @ModelID";
                }
                this.dbCmd.CommandText = strQryQianming;
                fnSetParameter("@ProductID", strProductID);
                if (!String.IsNullOrEmpty(roomProModelID))
                {
                    fnSetParameter("@ModelID", roomProModelID);
                }
                this.reader = this.dbCmd.ExecuteReader();
                while (reader.Read())
                {
                    pm.ID = reader.GetInt32(reader.GetOrdinal("ID")).ToString();
                    break;
                }
                reader.Close();
                this.dbCmd.Parameters.Clear();
                // The single model built above is added to the product's ModelList. The ID list
                // and all later matching loops run over that list.
                oProducts.ModelList.Add(pm);
                // Builds an SQL IN list from the model IDs in ModelList order, for example "(12)"
                // for one model or "(12,15)" for two. The ID values are concatenated directly into
                // the text of the three later queries.
                string strModelID = "(";
                int i;
                for (i = 0; i < oProducts.ModelList.Count; i++)
                {
                    ProductModels pm1 = (ProductModels)oProducts.ModelList[i];
                    if (i == oProducts.ModelList.Count - 1)
                    {
                        strModelID = strModelID + pm1.ID + ")";
                    }
                    else
                    {
                        strModelID = strModelID + pm1.ID + ",";
                    }
                } //end for

                // The texture and material queries run only when ModelList is non-empty, because
                // an empty list would leave strModelID as just "(".
                if (oProducts.ModelList.Count > 0)
                {
                    // get the makeup texture.
                    string strQryTexture = "select * from ProductModelTextures where ProductModelTextures.ModelID in " + strModelID;

                    // No parameters are added here: the earlier Clear left the command with none,
                    // and the model IDs are already inside the query text.
                    this.dbCmd.CommandText = strQryTexture;
                    this.reader = this.dbCmd.ExecuteReader();
                    while (reader.Read())
                    {
                        // Each ProductModelTextures row becomes one texture set. Every URL field
                        // defaults to "" and every size field defaults to 0 when the column is
                        // null or, for URLs, when its type name is not "text".
                        ProductModelTextures pmt = new ProductModelTextures();
                        pmt.ID = reader.GetInt32(reader.GetOrdinal("ID")).ToString();
                        // Column names such as ImageTexureUrl and SmallImageU3DFileRescourceSize
                        // are used exactly as spelled here, because GetOrdinal resolves by name.
                        if (reader.IsDBNull(reader.GetOrdinal("ImageU3DUrl"))
                            || reader.GetDataTypeName(reader.GetOrdinal("ImageU3DUrl")).ToLower() != "text")
                        {
                            pmt.ImageU3DUrl = "";
                        }
                        else
                        {
                            pmt.ImageU3DUrl = reader.GetString(reader.GetOrdinal("ImageU3DUrl"));
                        }

                        if (reader.IsDBNull(reader.GetOrdinal("ImageU3DFileResourceSize")))
                        {
                            pmt.ImageU3DFileResourceSize = 0;
                        }
                        else
                        {
                            pmt.ImageU3DFileResourceSize = reader.GetInt32(reader.GetOrdinal("ImageU3DFileResourceSize"));
                        }

                        if (reader.IsDBNull(reader.GetOrdinal("SmallImageU3DUrl"))
                           || reader.GetDataTypeName(reader.GetOrdinal("SmallImageU3DUrl")).ToLower() != "text")
                        {
                            pmt.smallImageU3DUrl = "";
                        }
                        else
                        {
                            pmt.smallImageU3DUrl = reader.GetString(reader.GetOrdinal("SmallImageU3DUrl"));
                        }
                        if (reader.IsDBNull(reader.GetOrdinal("SmallImageU3DFileRescourceSize")))
                        {
                            pmt.smallImageU3DUrlResourceSize = 0;
                        }
                        else
                        {
                            pmt.smallImageU3DUrlResourceSize = reader.GetInt32(reader.GetOrdinal("SmallImageU3DFileRescourceSize"));
                        }

                        if (reader.IsDBNull(reader.GetOrdinal("NormalU3DUrl"))
                            || reader.GetDataTypeName(reader.GetOrdinal("NormalU3DUrl")).ToLower() != "text")
                        {
                            pmt.NormalU3DUrl = "";
                        }
                        else
                        {
                            pmt.NormalU3DUrl = reader.GetString(reader.GetOrdinal("NormalU3DUrl"));
                        }

                        if (reader.IsDBNull(reader.GetOrdinal("NormalU3DFileSizeByte")))
                        {
                            pmt.NormalU3DFileSizeByte = 0;
                        }
                        else
                        {
                            pmt.NormalU3DFileSizeByte = reader.GetInt32(reader.GetOrdinal("NormalU3DFileSizeByte"));
                        }

                        if (reader.IsDBNull(reader.GetOrdinal("ImageTexureUrl"))
                            || reader.GetDataTypeName(reader.GetOrdinal("ImageTexureUrl")).ToLower() != "text")
                        {
                            pmt.ImageTextureUrl = "";
                        }
                        else
                        {
                            pmt.ImageTextureUrl = reader.GetString(reader.GetOrdinal("ImageTexureUrl"));
                        }

                        if (reader.IsDBNull(reader.GetOrdinal("ImageTextureFileResourceSize")))
                        {
                            pmt.ImageTextureFileSizeByte = 0;
                        }
                        else
                        {
                            pmt.ImageTextureFileSizeByte = reader.GetInt32(reader.GetOrdinal("ImageTextureFileResourceSize"));
                        }

                        if (reader.IsDBNull(reader.GetOrdinal("SmallImageTexureUrl"))
                            || reader.GetDataTypeName(reader.GetOrdinal("SmallImageTexureUrl")).ToLower() != "text")
                        {
                            pmt.SmallImageTextureUrl = "";
                        }
                        else
                        {
                            pmt.SmallImageTextureUrl = reader.GetString(reader.GetOrdinal("SmallImageTexureUrl"));
                        }

                        if (reader.IsDBNull(reader.GetOrdinal("SmallImageTexureFileRescourceSize")))
                        {
                            pmt.SmallImageTextureFileSizeByte = 0;
                        }
                        else
                        {
                            pmt.SmallImageTextureFileSizeByte = reader.GetInt32(reader.GetOrdinal("SmallImageTexureFileRescourceSize"));
                        }

                        if (reader.IsDBNull(reader.GetOrdinal("WrapperUrl"))
                            || reader.GetDataTypeName(reader.GetOrdinal("WrapperUrl")).ToLower() != "text")
                        {
                            pmt.WrapperUrl = "";
                        }
                        else
                        {
                            pmt.WrapperUrl = reader.GetString(reader.GetOrdinal("WrapperUrl"));
                        }

                        if (reader.IsDBNull(reader.GetOrdinal("WrapperFileResourceSize")))
                        {
                            pmt.WrapperFileSizeByte = 0;
                        }
                        else
                        {
                            pmt.WrapperFileSizeByte = reader.GetInt32(reader.GetOrdinal("WrapperFileResourceSize"));
                        }

                        if (reader.IsDBNull(reader.GetOrdinal("SmallWrapperUrl"))
                            || reader.GetDataTypeName(reader.GetOrdinal("SmallWrapperUrl")).ToLower() != "text")
                        {
                            pmt.SmallWrapperUrl = "";
                        }
                        else
                        {
                            pmt.SmallWrapperUrl = reader.GetString(reader.GetOrdinal("SmallWrapperUrl"));
                        }

                        if (reader.IsDBNull(reader.GetOrdinal("SmallWrapperFileResourceSize")))
                        {
                            pmt.SmallWrapperFileSizeByte = 0;
                        }
                        else
                        {
                            pmt.SmallWrapperFileSizeByte = reader.GetInt32(reader.GetOrdinal("SmallWrapperFileResourceSize"));
                        }

                        if (reader.IsDBNull(reader.GetOrdinal("Width")))
                        {
                            pmt.Width = 0;
                        }
                        else
                        {
                            pmt.Width = reader.GetInt32(reader.GetOrdinal("Width"));
                        }

                        if (reader.IsDBNull(reader.GetOrdinal("Height")))
                        {
                            pmt.Height = 0;
                        }
                        else
                        {
                            pmt.Height = reader.GetInt32(reader.GetOrdinal("Height"));
                        }

                        pmt.ProductID = reader.GetInt32(reader.GetOrdinal("ProductID")).ToString();
                        // The row's ModelID is compared as a string with each model's string ID. A
                        // texture row whose model is not in ModelList is dropped, and the loop
                        // stops at the first match.
                        string tmp_modelid = reader.GetInt32(reader.GetOrdinal("ModelID")).ToString();
                        for (i = 0; i < oProducts.ModelList.Count; i++)
                        {
                            ProductModels pm2 = (ProductModels)oProducts.ModelList[i];
                            if (pm2.ID == tmp_modelid)
                            {
                                //收藏到第一个
                                if (!String.IsNullOrEmpty(roomProMakeupID))
                                {
                                    // When roomProMakeupID equals this texture set's ID, the set
                                    // is inserted at index 0 and all others are appended in read
                                    // order. Example: rows with IDs 3, 7, 9 and roomProMakeupID
                                    // "7" give the order 7, 3, 9.
                                    if (roomProMakeupID == pmt.ID)
                                    {
                                        pm2.ModelMakeUPList.Insert(0, pmt);
                                    }
                                    else
                                    {
                                        pm2.ModelMakeUPList.Add(pmt);
                                    }
                                }
                                else
                                {
                                    pm2.ModelMakeUPList.Add(pmt);
                                }
                                break;
                            }
                        }
                    }
                    reader.Close();

                    // Material rows are read with the same IN list and attached to their model by
                    // ModelID.
                    string strQryMaterial = "select * from ProductModelMaterials where ModelID in " + strModelID;
                    this.dbCmd.CommandText = strQryMaterial;
                    this.reader = this.dbCmd.ExecuteReader();
                    while (reader.Read())
                    {
                        ProductMaterial pmt = new ProductMaterial();
                        pmt.ID = reader.GetInt32(reader.GetOrdinal("ID"));
                        pmt.ProductID = reader.GetInt32(reader.GetOrdinal("ProductID"));
                        pmt.ModelID = reader.GetInt32(reader.GetOrdinal("ModelID"));
                        pmt.Name = reader.GetString(reader.GetOrdinal("Name"));//material name
                        // GetInt32 throws on a null or non-integer ModelTextureID, and that case
                        // falls back to 0.
                        try
                        {
                            pmt.ModelTextureID = reader.GetInt32(reader.GetOrdinal("ModelTextureID"));
                        }
                        catch
                        {
                            pmt.ModelTextureID = 0;
                        }

                        // Name and RGBAColor are read with GetString and no null check.
                        pmt.RGBAColor = reader.GetString(reader.GetOrdinal("RGBAColor"));
                        // A null HSVString is replaced by the literal "NOHSVString" rather than an
                        // empty string, while a null TextureUVString becomes "".
                        if (!reader.IsDBNull(reader.GetOrdinal("HSVString")))
                        {
                            pmt.HSVString = reader.GetString(reader.GetOrdinal("HSVString"));
                        }
                        else
                        {
                            pmt.HSVString = "NOHSVString";
                        }
                        if (!reader.IsDBNull(reader.GetOrdinal("TextureUVString")))
                        {
                            pmt.TextureUVString = reader.GetString(reader.GetOrdinal("TextureUVString"));
                        }
                        else
                        {
                            pmt.TextureUVString = "";
                        }

                        // pmt.ModelID is an int here and is turned into a string so that it can be
                        // compared with the string model IDs.
                        string tmpmodelID = pmt.ModelID.ToString();
                        for (i = 0; i < oProducts.ModelList.Count; i++)
                        {
                            ProductModels pm3 = (ProductModels)oProducts.ModelList[i];
                            if (pm3.ID == tmpmodelID)
                            {
                                // ModelMaterialList may be null on a model, so it is created on
                                // the first material added.
                                if (pm3.ModelMaterialList == null)
                                {
                                    pm3.ModelMaterialList = new List<ProductMaterial>();
                                }
                                pm3.ModelMaterialList.Add(pmt);
                                break;
                            }
                        }
                    }
                    reader.Close();
                }

                //get shader
                string temp_makeupid = "(";
                // The loop below walks every texture set of every model and builds temp_makeupid
                // in the same "(a,b)" form. hasMakeup ends true when at least one model has at
                // least one texture set.
                bool hasMakeup = false;
                for (i = 0; i < oProducts.ModelList.Count; i++) //Products.ModelList.Count==1
                {
                    ProductModels pm5 = (ProductModels)oProducts.ModelList[i];
                    for (int n = 0; n < pm5.ModelMakeUPList.Count; n++)
                    {
                        ProductModelTextures ptm = (ProductModelTextures)pm5.ModelMakeUPList[n];
                        if (i == oProducts.ModelList.Count - 1 && n == pm5.ModelMakeUPList.Count - 1)
                        {
                            hasMakeup = true;
                            temp_makeupid = temp_makeupid + ptm.ID + ")";
                        }
                        else
                        {
                            hasMakeup = true;
                            temp_makeupid = temp_makeupid + ptm.ID + ",";
                        }
                    }
                }

                // Shader groups are loaded only when some texture set exists. The query filters by
                // strModelID, the model IDs, and not by texture-set IDs.
                if (hasMakeup == true)
                {
                    // The command still has no parameters at this point, so only the IN list in
                    // the text filters the rows.
                    string strQryShader = "select * from ProductModelSubGroups where ProductModelSubGroups.ModelID in " + strModelID;
                    this.dbCmd.CommandText = strQryShader;
                    this.reader = this.dbCmd.ExecuteReader();
                    while (reader.Read())
                    {
                        ProductModelSubGroups pms = new ProductModelSubGroups();
                        // Code is copied only when its column type name is "text". Unlike the
                        // other text fields there is no separate null check before the type test.
                        if (reader.GetDataTypeName(reader.GetOrdinal("Code")).ToLower() == "text")
                        {
                            pms.Code = reader.GetString(reader.GetOrdinal("Code"));
                        }
                        else
                        {
                            pms.Code = "";
                        }

                        if (reader.IsDBNull(reader.GetOrdinal("ShaderUrl"))
                            || reader.GetDataTypeName(reader.GetOrdinal("ShaderUrl")).ToLower() != "text")
                        {
                            pms.ShaderUrl = "";
                        }
                        else
                        {
                            pms.ShaderUrl = reader.GetString(reader.GetOrdinal("ShaderUrl"));
                        }

                        if (reader.IsDBNull(reader.GetOrdinal("ShaderFileResourceSize")))
                        {
                            pms.ShaderFileResourceSize = 0;
                        }
                        else
                        {
                            pms.ShaderFileResourceSize = reader.GetInt32(reader.GetOrdinal("ShaderFileResourceSize"));
                        }
                        // isfind lets the outer loop stop after the first model that matched this
                        // row's ModelID, once its texture sets have all received the group.
                        bool isfind = false;

                        // Shader rows are matched on ModelID: each row is added to every
                        // texture set of its model.
                        string tmp_makeupid2 = reader.GetInt32(reader.GetOrdinal("ModelID")).ToString();
                        for (i = 0; i < oProducts.ModelList.Count; i++)
                        {
                            ProductModels pm4 = (ProductModels)oProducts.ModelList[i];
                            for (int n = 0; n < pm4.ModelMakeUPList.Count; n++)
                            {
                                ProductModelTextures ptm = (ProductModelTextures)pm4.ModelMakeUPList[n];
                                if (pm4.ID == tmp_makeupid2)
                                {
                                    ptm.TextureList.Add(pms);
                                    isfind = true;
                                }
                            }
                            // A model with no texture sets never sets isfind, so the search goes
                            // on to the next model.
                            if (isfind)
                            {
                                break;
                            }
                        }
                    }
                    reader.Close();
                }

            } //end if 有签名的时候

            // get 类别
            string strQryCat = "select * from D3ProductCategory where id = '" + oProducts.CategoryID.ToString() + "'";
            // The category ID is quoted and concatenated into the query text instead of bound as a
            // parameter. Parameters are already empty at this point.
            this.dbCmd.CommandText = strQryCat;
            this.reader = this.dbCmd.ExecuteReader();
            while (reader.Read())
            {
                // categoryName is first set from mValue, then the value block overwrites it. The
                // stored result is therefore always decided by the value column, and it is ""
                // whenever value is null or not "text", even if mValue had text.
                if (!reader.IsDBNull(reader.GetOrdinal("mValue"))
                        && reader.GetDataTypeName(reader.GetOrdinal("mValue")).ToLower() == "text")
                {
                    oProducts.categoryName = reader.GetString(reader.GetOrdinal("mValue"));
                }
                else
                {
                    oProducts.categoryName = "";
                }

                // With several matching category rows, the last row read decides categoryName.
                if (!reader.IsDBNull(reader.GetOrdinal("value"))
                        && reader.GetDataTypeName(reader.GetOrdinal("value")).ToLower() == "text")
                {
                    oProducts.categoryName = reader.GetString(reader.GetOrdinal("value"));
                }
                else
                {
                    oProducts.categoryName = "";
                }
            }
            reader.Close();

            // Sort data comes from fnGetProductSort, which is called with the same product ID
            // string.
            oProducts.proSort = fnGetProductSort(strProductID);

            String FloorTexturedownloadURL = null;
            String AroundCornerURL = null;
            int FloorTextureResourceSize = 0;
            int AroundCornerResourceSize = 0;
            // Four results come back through out parameters, already initialised to null and 0
            // above, and are then copied onto the product.
            fnGetFloorTextureDownLoadUrl(strProductID, out FloorTexturedownloadURL, out FloorTextureResourceSize, out AroundCornerURL, out AroundCornerResourceSize);
            oProducts.FloorTexturedownloadURL = FloorTexturedownloadURL;
            oProducts.FloorTextureResourceSize = FloorTextureResourceSize;
            oProducts.AroundCornerURL = AroundCornerURL;
            oProducts.AroundCornerResourceSize = AroundCornerResourceSize;
        }
        // Returns the filled product, or the default object when the first query found nothing.
        return oProducts;
    }

    /// <summary>
    /// Returns the value column of the last D3ProductCategory row whose id matches, or "" when
    /// there is no such row or the column is null.
    /// </summary>
    public string fnGetCategoryCNameWithID(int categoryID)
    {
        //D3ProductCategory
        string category = "";
        if (this.dbCmd == null)
        {
            this.dbCmd = this.dbConn.CreateCommand();
        }
        // The ID is concatenated into the query as a quoted string. Parameters is not cleared
        // here, and none are added.
        string strQryCat = "select * from D3ProductCategory where id = '" + categoryID.ToString() + "'";
        this.dbCmd.CommandText = strQryCat;
        this.reader = this.dbCmd.ExecuteReader();
        while (reader.Read())
        {

            // Unlike fnGetReleaseData, this reads value as soon as it is not null, with no check
            // on its type name.
            if (!reader.IsDBNull(reader.GetOrdinal("value")))
            {
                category = reader.GetString(reader.GetOrdinal("value"));
            }
        }
        reader.Close();
        return category;
    }

    /// <summary>
    /// Returns a RelationProduct that is always non-null. With no matching row every field keeps
    /// its default value.
    /// </summary>
    public RelationProduct fnGetRelationProduct(string productID)
    {
        RelationProduct relaionProduct = new RelationProduct();
        if (this.dbCmd == null)
        {
            this.dbCmd = this.dbConn.CreateCommand();
        }
        string strQr = "select * from RelationProduct where RelationProduct.ProductID  = @ProductID";
        this.dbCmd.Parameters.Clear();
        this.dbCmd.CommandText = strQr;
        fnSetParameter("@ProductID", productID);
        this.reader = this.dbCmd.ExecuteReader();
        // Several rows for one product are read into the same object: each non-null column
        // overwrites the field, so the last row's values win except where that row is null.
        while (reader.Read())
        {
            // Each column is null-checked separately, so a row with a null ModelID, for example,
            // leaves ModelID as the earlier row or the default set it.
            if (!reader.IsDBNull(reader.GetOrdinal("ProductID")))
            {
                relaionProduct.ProductID = reader.GetInt32(reader.GetOrdinal("ProductID"));
            }
            if (!reader.IsDBNull(reader.GetOrdinal("RelationProductID")))
            {
                relaionProduct.RelationProductID = reader.GetInt32(reader.GetOrdinal("RelationProductID"));
            }
            if (!reader.IsDBNull(reader.GetOrdinal("ModelID")))
            {
                relaionProduct.ModelID = reader.GetInt32(reader.GetOrdinal("ModelID"));
            }
            if (!reader.IsDBNull(reader.GetOrdinal("TextureMakeUpID")))
            {
                relaionProduct.TextureMakeUpID = reader.GetInt32(reader.GetOrdinal("TextureMakeUpID"));
            }
            if (!reader.IsDBNull(reader.GetOrdinal("PriceID")))
            {
                relaionProduct.PriceID = reader.GetInt32(reader.GetOrdinal("PriceID"));
            }
        }
        reader.Close();
        this.dbCmd.Parameters.Clear();
        return relaionProduct;
    }

    //with property find a category
    public string fnGetCategorysOnName(string strName)
    {
        //CategoryProperties
        string strQry = "select * from CategoryProperties where Properties= @Properties";
        // Looks up CategoryProperties rows by the Properties column, bound through a parameter,
        // and returns their CategoryID as a string.
        if (this.dbCmd == null)
        {
            this.dbCmd = this.dbConn.CreateCommand();
        }
        this.dbCmd.Parameters.Clear();
        this.dbCmd.CommandText = strQry;
        fnSetParameter("@Properties", strName);
        this.reader = this.dbCmd.ExecuteReader();
        string category = "";
        // Only the last matching row is kept. With no match the result is "".
        while (reader.Read())
        {
            // CategoryID is read with GetString and no null check, so it has to be stored as a
            // non-null text value for this read to succeed.
            category = reader.GetString(reader.GetOrdinal("CategoryID"));
        }
        reader.Close();
        this.dbCmd.Parameters.Clear();
        return category;
    }

}
