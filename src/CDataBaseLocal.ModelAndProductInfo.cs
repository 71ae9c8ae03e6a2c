/*
 * Reads product models, their textures, materials and subgroups, and product rows from a local
 * SQLite database into in-memory objects. Every method shares the class's dbCmd command, created
 * from dbConn on first use, and its reader field, so calls must not overlap: each call resets the
 * command text and parameter list, runs its queries one after another, and closes the reader
 * before starting the next query. fnGetModelLocal and fnGetProductModelTextures each look up one
 * row by ID, then load child rows with follow-up queries only when that row existed. The two
 * methods that take a comma-separated ID string turn it into numbered parameters through
 * fnBindIdList before building their IN query.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Data;
using Mono.Data.Sqlite;
using System;

public partial class CDataBaseLocal
{
    /// <summary>
    /// Returns a ProductModels built from the ProductModels row whose ID matches strModelID, with
    /// its texture and material lists filled by two further queries; the result is never null. When
    /// no row matches, the returned object is a fresh ProductModels with no field set by this
    /// method, not even ID.
    /// </summary>
    public ProductModels fnGetModelLocal(string strModelID)
    {
        string strSql = "select * from ProductModels where ID = @ModelID";
        // dbCmd is shared by every method here and created lazily from dbConn, so whichever method
        // runs first sets it up.
        if (dbCmd == null)
        {
            dbCmd = dbConn.CreateCommand();
        }
        dbCmd.CommandText = strSql;
        // Clearing first drops parameters left by an earlier call, including one that threw before
        // reaching its own Clear.
        dbCmd.Parameters.Clear();
        IDbDataParameter modelIdParam = dbCmd.CreateParameter();
        modelIdParam.ParameterName = "@ModelID";
        // A null ID is bound as an empty string, so the query looks for a row whose ID equals ""
        // instead of binding a null value.
        modelIdParam.Value = strModelID ?? "";
        dbCmd.Parameters.Add(modelIdParam);
        // ExecuteReader stores its result in the shared reader field, which each later query
        // overwrites, so every reader must be closed before the next ExecuteReader.
        reader = dbCmd.ExecuteReader();
        ProductModels tmpProductModel = new ProductModels();
        bool isExist = false;
        // Every matching row writes into the same tmpProductModel, so if several rows match, the
        // last row read wins; isExist only records that at least one row was seen.
        while (reader.Read())
        {
            isExist = true;
            // ID is copied from the argument, not read from the row.
            tmpProductModel.ID = strModelID;

            // A URL is taken only when the column is non-null and its reported type name,
            // lower-cased, is exactly "text"; a null or any other type name leaves the field as
            // "".
            if (!reader.IsDBNull(reader.GetOrdinal("U3DFileUrl")) && reader.GetDataTypeName(reader.GetOrdinal("U3DFileUrl")).ToLower() == "text")
            {
                tmpProductModel.U3DFileUrl = reader.GetString(reader.GetOrdinal("U3DFileUrl"));
            }
            else
            {
                tmpProductModel.U3DFileUrl = "";
            }

            if (!reader.IsDBNull(reader.GetOrdinal("PlanformUrl")) && reader.GetDataTypeName(reader.GetOrdinal("PlanformUrl")).ToLower() == "text")
            {
                tmpProductModel.PlanformUrl = reader.GetString(reader.GetOrdinal("PlanformUrl"));
            }
            else
            {
                tmpProductModel.PlanformUrl = "";
            }

            // Length, Width and Height are each read twice: as floats into Length, Weight and
            // Height, and again as integers into ProductLength, ProductWeight and ProductHeight,
            // which serve as defaults for the three checks below. The Width column feeds the
            // Weight names as they stand.
            tmpProductModel.Length = reader.GetFloat(reader.GetOrdinal("Length"));
            tmpProductModel.Weight = reader.GetFloat(reader.GetOrdinal("Width"));
            tmpProductModel.Height = reader.GetFloat(reader.GetOrdinal("Height"));
            tmpProductModel.ProductLength = reader.GetInt32(reader.GetOrdinal("Length"));
            tmpProductModel.ProductWeight = reader.GetInt32(reader.GetOrdinal("Width"));
            tmpProductModel.ProductHeight = reader.GetInt32(reader.GetOrdinal("Height"));
            // A non-null ProductLength, ProductWidth or ProductHeight column overrides the integer
            // default; for example Length 120 with ProductLength null gives ProductLength 120,
            // while ProductLength 118 gives 118.
            if (!reader.IsDBNull(reader.GetOrdinal("ProductLength")))
            {
                tmpProductModel.ProductLength = reader.GetInt32(reader.GetOrdinal("ProductLength"));
            }
            if (!reader.IsDBNull(reader.GetOrdinal("ProductWidth")))
            {
                tmpProductModel.ProductWeight = reader.GetInt32(reader.GetOrdinal("ProductWidth"));
            }
            if (!reader.IsDBNull(reader.GetOrdinal("ProductHeight")))
            {
                tmpProductModel.ProductHeight = reader.GetInt32(reader.GetOrdinal("ProductHeight"));
            }
            // A null size becomes 0, a rule repeated for every size column below.
            if (!reader.IsDBNull(reader.GetOrdinal("U3DFileResourceSize")))
            {
                tmpProductModel.U3DFileResourceSize = reader.GetInt32(reader.GetOrdinal("U3DFileResourceSize"));
            }
            else
            {
                tmpProductModel.U3DFileResourceSize = 0;
            }
        }
        // Closed before dbCmd runs another query, because the same command and reader field are
        // reused.
        reader.Close();
        // Child rows are loaded only when the model row existed; otherwise the method goes
        // straight to clearing parameters and returns the empty object.
        if (isExist)
        {
            // The @ModelID parameter bound above is still on dbCmd, because parameters are cleared
            // only at the end of the method, so this query and the materials query reuse it. An IN
            // list holding one parameter matches the same rows as an equality test.
            string strSql1 = "select * from ProductModelTextures where ProductModelTextures.ModelID in (@ModelID)";
            dbCmd.CommandText = strSql1;
            reader = dbCmd.ExecuteReader();

            while (reader.Read())
            {
                // Each texture row becomes a new ProductModelTextures; URL fields use the same
                // non-null-and-text test as the model row, and sizes default to 0.
                ProductModelTextures tmpProductModelTextures = new ProductModelTextures();
                // ID and ProductID are read as integers and stored as strings, with no null check
                // unlike the URL and size columns.
                tmpProductModelTextures.ID = reader.GetInt32(reader.GetOrdinal("ID")).ToString();
                if (!reader.IsDBNull(reader.GetOrdinal("ImageU3DUrl")) && reader.GetDataTypeName(reader.GetOrdinal("ImageU3DUrl")).ToLower() == "text")
                {
                    tmpProductModelTextures.ImageU3DUrl = reader.GetString(reader.GetOrdinal("ImageU3DUrl"));
                }
                else
                {
                    tmpProductModelTextures.ImageU3DUrl = "";
                }
                if (!reader.IsDBNull(reader.GetOrdinal("ImageU3DFileResourceSize")))
                {
                    tmpProductModelTextures.ImageU3DFileResourceSize = reader.GetInt32(reader.GetOrdinal("ImageU3DFileResourceSize"));
                }
                else
                {
                    tmpProductModelTextures.ImageU3DFileResourceSize = 0;
                }
                if (!reader.IsDBNull(reader.GetOrdinal("SmallImageU3DUrl")) && reader.GetDataTypeName(reader.GetOrdinal("SmallImageU3DUrl")).ToLower() == "text")
                {
                    tmpProductModelTextures.smallImageU3DUrl = reader.GetString(reader.GetOrdinal("SmallImageU3DUrl"));
                }
                else
                {
                    tmpProductModelTextures.smallImageU3DUrl = "";
                }
                // Column names such as SmallImageU3DFileRescourceSize and ImageTexureUrl must
                // match the table exactly as spelled, since GetOrdinal throws for a name it cannot
                // find.
                if (!reader.IsDBNull(reader.GetOrdinal("SmallImageU3DFileRescourceSize")))
                {
                    tmpProductModelTextures.smallImageU3DUrlResourceSize = reader.GetInt32(reader.GetOrdinal("SmallImageU3DFileRescourceSize"));
                }
                else
                {
                    tmpProductModelTextures.smallImageU3DUrlResourceSize = 0;
                }
                if (!reader.IsDBNull(reader.GetOrdinal("NormalU3DUrl")) && reader.GetDataTypeName(reader.GetOrdinal("NormalU3DUrl")).ToLower() == "text")
                {
                    tmpProductModelTextures.NormalU3DUrl = reader.GetString(reader.GetOrdinal("NormalU3DUrl"));
                }
                else
                {
                    tmpProductModelTextures.NormalU3DUrl = "";
                }
                if (!reader.IsDBNull(reader.GetOrdinal("NormalU3DFileSizeByte")))
                {
                    tmpProductModelTextures.NormalU3DFileSizeByte = reader.GetInt32(reader.GetOrdinal("NormalU3DFileSizeByte"));
                }
                else
                {
                    tmpProductModelTextures.NormalU3DFileSizeByte = 0;
                }
                if (!reader.IsDBNull(reader.GetOrdinal("ImageTexureUrl")) && reader.GetDataTypeName(reader.GetOrdinal("ImageTexureUrl")).ToLower() == "text")
                {
                    tmpProductModelTextures.ImageTextureUrl = reader.GetString(reader.GetOrdinal("ImageTexureUrl"));
                }
                else
                {
                    tmpProductModelTextures.ImageTextureUrl = "";
                }
                if (!reader.IsDBNull(reader.GetOrdinal("ImageTextureFileResourceSize")))
                {
                    tmpProductModelTextures.ImageTextureFileSizeByte = reader.GetInt32(reader.GetOrdinal("ImageTextureFileResourceSize"));
                }
                else
                {
                    tmpProductModelTextures.ImageTextureFileSizeByte = 0;
                }
                if (!reader.IsDBNull(reader.GetOrdinal("SmallImageTexureUrl")) && reader.GetDataTypeName(reader.GetOrdinal("SmallImageTexureUrl")).ToLower() == "text")
                {
                    tmpProductModelTextures.SmallImageTextureUrl = reader.GetString(reader.GetOrdinal("SmallImageTexureUrl"));
                }
                else
                {
                    tmpProductModelTextures.SmallImageTextureUrl = "";
                }
                if (!reader.IsDBNull(reader.GetOrdinal("SmallImageTexureFileRescourceSize")))
                {
                    tmpProductModelTextures.SmallImageTextureFileSizeByte = reader.GetInt32(reader.GetOrdinal("SmallImageTexureFileRescourceSize"));
                }
                else
                {
                    tmpProductModelTextures.SmallImageTextureFileSizeByte = 0;
                }
                if (!reader.IsDBNull(reader.GetOrdinal("WrapperUrl")) && reader.GetDataTypeName(reader.GetOrdinal("WrapperUrl")).ToLower() == "text")
                {
                    tmpProductModelTextures.WrapperUrl = reader.GetString(reader.GetOrdinal("WrapperUrl"));
                }
                else
                {
                    tmpProductModelTextures.WrapperUrl = "";
                }
                if (!reader.IsDBNull(reader.GetOrdinal("WrapperFileResourceSize")))
                {
                    tmpProductModelTextures.WrapperFileSizeByte = reader.GetInt32(reader.GetOrdinal("WrapperFileResourceSize"));
                }
                else
                {
                    tmpProductModelTextures.WrapperFileSizeByte = 0;
                }
                if (!reader.IsDBNull(reader.GetOrdinal("SmallWrapperUrl")) && reader.GetDataTypeName(reader.GetOrdinal("SmallWrapperUrl")).ToLower() == "text")
                {
                    tmpProductModelTextures.SmallWrapperUrl = reader.GetString(reader.GetOrdinal("SmallWrapperUrl"));
                }
                else
                {
                    tmpProductModelTextures.SmallWrapperUrl = "";
                }
                if (!reader.IsDBNull(reader.GetOrdinal("SmallWrapperFileResourceSize")))
                {
                    tmpProductModelTextures.SmallWrapperFileSizeByte = reader.GetInt32(reader.GetOrdinal("SmallWrapperFileResourceSize"));
                }
                else
                {
                    tmpProductModelTextures.SmallWrapperFileSizeByte = 0;
                }
                if (!reader.IsDBNull(reader.GetOrdinal("Width")))
                {
                    tmpProductModelTextures.Width = reader.GetInt32(reader.GetOrdinal("Width"));
                }
                else
                {
                    tmpProductModelTextures.Width = 0;
                }
                if (!reader.IsDBNull(reader.GetOrdinal("Height")))
                {
                    tmpProductModelTextures.Height = reader.GetInt32(reader.GetOrdinal("Height"));
                }
                else
                {
                    tmpProductModelTextures.Height = 0;
                }
                tmpProductModelTextures.ProductID = reader.GetInt32(reader.GetOrdinal("ProductID")).ToString();
                // The list is created only when the first texture row arrives, so with no texture
                // rows ModelMakeUPList keeps whatever value a new ProductModels gives it.
                if (tmpProductModel.ModelMakeUPList == null)
                {
                    tmpProductModel.ModelMakeUPList = new List<ProductModelTextures>();
                }
                tmpProductModel.ModelMakeUPList.Add(tmpProductModelTextures);
            }
            // Closed before the materials query reuses dbCmd with the same @ModelID parameter.
            reader.Close();
            string strSql3 = "select * from ProductModelMaterials where ModelID in (@ModelID)";
            dbCmd.CommandText = strSql3;
            reader = dbCmd.ExecuteReader();
            while (reader.Read())
            {
                ProductMaterial tmpMaterial = new ProductMaterial();
                tmpMaterial.ID = reader.GetInt32(reader.GetOrdinal("ID"));
                tmpMaterial.ProductID = reader.GetInt32(reader.GetOrdinal("ProductID"));
                tmpMaterial.ModelID = reader.GetInt32(reader.GetOrdinal("ModelID"));
                // Name and RGBAColor are read without null checks.
                tmpMaterial.Name = reader.GetString(reader.GetOrdinal("Name"));
                // Any exception from reading ModelTextureID, whatever its cause, leaves it as 0.
                try
                {
                    tmpMaterial.ModelTextureID = reader.GetInt32(reader.GetOrdinal("ModelTextureID"));
                }
                catch
                {
                    tmpMaterial.ModelTextureID = 0;
                }
                tmpMaterial.RGBAColor = reader.GetString(reader.GetOrdinal("RGBAColor"));
                if (!reader.IsDBNull(reader.GetOrdinal("HSVString")))
                {
                    tmpMaterial.HSVString = reader.GetString(reader.GetOrdinal("HSVString"));
                }
                else
                {
                    // A null HSVString is stored as the marker text "NOHSVString", while a null
                    // TextureUVString below becomes "".
                    tmpMaterial.HSVString = "NOHSVString";
                }
                if (!reader.IsDBNull(reader.GetOrdinal("TextureUVString")) )
                {
                    tmpMaterial.TextureUVString = reader.GetString(reader.GetOrdinal("TextureUVString"));
                }
                else
                {
                    tmpMaterial.TextureUVString = "";
                }
                // Created lazily like ModelMakeUPList, so with no material rows the list keeps its
                // initial value.
                if (tmpProductModel.ModelMaterialList == null)
                {
                    tmpProductModel.ModelMaterialList = new List<ProductMaterial>();
                }
                tmpProductModel.ModelMaterialList.Add(tmpMaterial);
            }
            reader.Close();
        }
        // Cleared only here, after all three queries, because the texture and material queries
        // depend on @ModelID still being bound.
        dbCmd.Parameters.Clear();

        return tmpProductModel;
    }

    /// <summary>
    /// Returns the ProductModelTextures row whose ID matches strMakeUPID, with the subgroup rows of
    /// that row's model added to TextureList. Unlike fnGetModelLocal, ProductID, Width and Height
    /// are not loaded here. With no match the result is a new, unfilled ProductModelTextures and no
    /// subgroup query runs.
    /// </summary>
    public ProductModelTextures fnGetProductModelTextures(string strMakeUPID)
    {

        string strSql = "select * from ProductModelTextures where ID = @MakeUPID";
        if (dbCmd == null)
        {
            dbCmd = dbConn.CreateCommand();
        }
        dbCmd.CommandText = strSql;
        dbCmd.Parameters.Clear();
        IDbDataParameter makeUpIdParam = dbCmd.CreateParameter();
        makeUpIdParam.ParameterName = "@MakeUPID";
        // A null ID is bound as "", the same rule as fnGetModelLocal.
        makeUpIdParam.Value = strMakeUPID ?? "";
        dbCmd.Parameters.Add(makeUpIdParam);
        reader = dbCmd.ExecuteReader();

        bool tmpIsExist = false;
        int tmpModelID = 0;
        ProductModelTextures productModelTexture = new ProductModelTextures();
        // An if rather than a loop: only the first matching row is read, even if several share the
        // ID.
        if (reader.Read())
        {
            tmpIsExist = true;
            // ModelID is kept so the subgroup query can run after this reader closes.
            tmpModelID = reader.GetInt32(reader.GetOrdinal("ModelID"));


            productModelTexture.ID = reader.GetInt32(reader.GetOrdinal("ID")).ToString();

            // ImageU3DUrl is read with no null or type check, unlike the other URL columns.
            productModelTexture.ImageU3DUrl = reader.GetString(reader.GetOrdinal("ImageU3DUrl"));

            if (!reader.IsDBNull(reader.GetOrdinal("ImageU3DFileResourceSize")))
            {
                productModelTexture.ImageU3DFileResourceSize = reader.GetInt32(reader.GetOrdinal("ImageU3DFileResourceSize"));
            }
            else
            {
                productModelTexture.ImageU3DFileResourceSize = 0;
            }

            if (!reader.IsDBNull(reader.GetOrdinal("SmallImageU3DUrl")) && reader.GetDataTypeName(reader.GetOrdinal("SmallImageU3DUrl")).ToLower() == "text")
            {
                productModelTexture.smallImageU3DUrl = reader.GetString(reader.GetOrdinal("SmallImageU3DUrl"));
            }
            else
            {
                productModelTexture.smallImageU3DUrl = "";
            }

            if (!reader.IsDBNull(reader.GetOrdinal("SmallImageU3DFileRescourceSize")))
            {
                productModelTexture.smallImageU3DUrlResourceSize = reader.GetInt32(reader.GetOrdinal("SmallImageU3DFileRescourceSize"));
            }
            else
            {
                productModelTexture.smallImageU3DUrlResourceSize = 0;
            }

            if (!reader.IsDBNull(reader.GetOrdinal("NormalU3DUrl")) && reader.GetDataTypeName(reader.GetOrdinal("NormalU3DUrl")).ToLower() == "text")
            {
                productModelTexture.NormalU3DUrl = reader.GetString(reader.GetOrdinal("NormalU3DUrl"));
            }
            else
            {
                productModelTexture.NormalU3DUrl = "";
            }
            if (!reader.IsDBNull(reader.GetOrdinal("NormalU3DFileSizeByte")))
            {
                productModelTexture.NormalU3DFileSizeByte = reader.GetInt32(reader.GetOrdinal("NormalU3DFileSizeByte"));
            }
            else
            {
                productModelTexture.NormalU3DFileSizeByte = 0;
            }

            if (!reader.IsDBNull(reader.GetOrdinal("ImageTexureUrl")) && reader.GetDataTypeName(reader.GetOrdinal("ImageTexureUrl")).ToLower() == "text")
            {
                productModelTexture.ImageTextureUrl = reader.GetString(reader.GetOrdinal("ImageTexureUrl"));
            }
            else
            {
                productModelTexture.ImageTextureUrl = "";
            }
            if (!reader.IsDBNull(reader.GetOrdinal("ImageTextureFileResourceSize")))
            {
                productModelTexture.ImageTextureFileSizeByte = reader.GetInt32(reader.GetOrdinal("ImageTextureFileResourceSize"));
            }
            else
            {
                productModelTexture.ImageTextureFileSizeByte = 0;
            }

            if (!reader.IsDBNull(reader.GetOrdinal("SmallImageTexureUrl")) && reader.GetDataTypeName(reader.GetOrdinal("SmallImageTexureUrl")).ToLower() == "text")
            {
                productModelTexture.SmallImageTextureUrl = reader.GetString(reader.GetOrdinal("SmallImageTexureUrl"));
            }
            else
            {
                productModelTexture.SmallImageTextureUrl = "";
            }
            if (!reader.IsDBNull(reader.GetOrdinal("SmallImageTexureFileRescourceSize")))
            {
                productModelTexture.SmallImageTextureFileSizeByte = reader.GetInt32(reader.GetOrdinal("SmallImageTexureFileRescourceSize"));
            }
            else
            {
                productModelTexture.SmallImageTextureFileSizeByte = 0;
            }

            if (!reader.IsDBNull(reader.GetOrdinal("WrapperUrl")) && reader.GetDataTypeName(reader.GetOrdinal("WrapperUrl")).ToLower() == "text")
            {
                productModelTexture.WrapperUrl = reader.GetString(reader.GetOrdinal("WrapperUrl"));
            }
            else
            {
                productModelTexture.WrapperUrl = "";
            }
            if (!reader.IsDBNull(reader.GetOrdinal("WrapperFileResourceSize")))
            {
                productModelTexture.WrapperFileSizeByte = reader.GetInt32(reader.GetOrdinal("WrapperFileResourceSize"));
            }
            else
            {
                productModelTexture.WrapperFileSizeByte = 0;
            }

            if (!reader.IsDBNull(reader.GetOrdinal("SmallWrapperUrl")) && reader.GetDataTypeName(reader.GetOrdinal("SmallWrapperUrl")).ToLower() == "text")
            {
                productModelTexture.SmallWrapperUrl = reader.GetString(reader.GetOrdinal("SmallWrapperUrl"));
            }
            else
            {
                productModelTexture.SmallWrapperUrl = "";
            }
            if (!reader.IsDBNull(reader.GetOrdinal("SmallWrapperFileResourceSize")))
            {
                productModelTexture.SmallWrapperFileSizeByte = reader.GetInt32(reader.GetOrdinal("SmallWrapperFileResourceSize"));
            }
            else
            {
                productModelTexture.SmallWrapperFileSizeByte = 0;
            }
        }
        // Closed before the subgroup query reuses dbCmd.
        reader.Close();
        // Cleared before the subgroup query, which binds no parameters and embeds the model ID in
        // its text instead.
        dbCmd.Parameters.Clear();
        if (tmpIsExist)
        {
            // The ID comes from an integer, so the quoted text holds only its decimal form;
            // ModelID 42 gives ModelID = '42'.
            string strSqlChildren = "select * from ProductModelSubGroups where ProductModelSubGroups.ModelID = '" + tmpModelID.ToString() + "'";
            dbCmd.CommandText = strSqlChildren;
            reader = dbCmd.ExecuteReader();
            while (reader.Read())
            {
                ProductModelSubGroups tmpSubModel = new ProductModelSubGroups();
                // Both null and type are checked here, so a non-text or null Code
                // becomes "".
                if (!reader.IsDBNull(reader.GetOrdinal("Code")) && reader.GetDataTypeName(reader.GetOrdinal("Code")).ToLower() == "text")
                {
                    tmpSubModel.Code = reader.GetString(reader.GetOrdinal("Code"));
                }
                else
                {
                    tmpSubModel.Code = "";
                }
                // ShaderUrl uses the same non-null-and-text test as Code, and a null
                // ShaderFileResourceSize becomes 0.
                if (!reader.IsDBNull(reader.GetOrdinal("ShaderUrl")) && reader.GetDataTypeName(reader.GetOrdinal("ShaderUrl")).ToLower() == "text")
                {
                    tmpSubModel.ShaderUrl = reader.GetString(reader.GetOrdinal("ShaderUrl"));
                }
                else
                {
                    tmpSubModel.ShaderUrl = "";
                }
                if (!reader.IsDBNull(reader.GetOrdinal("ShaderFileResourceSize")))
                {
                    tmpSubModel.ShaderFileResourceSize = reader.GetInt32(reader.GetOrdinal("ShaderFileResourceSize"));
                }
                else
                {
                    tmpSubModel.ShaderFileResourceSize = 0;
                }
                // Subgroups are added to TextureList without creating it first, so this relies on
                // a new ProductModelTextures already holding a list.
                productModelTexture.TextureList.Add(tmpSubModel);
            }
            reader.Close();
        }
        return productModelTexture;
    }

    /// <summary>
    /// Returns products from the Products table keyed by integer ID for a comma-separated list such
    /// as "12,7,3". IDs that match no row are simply absent from the result; a null or empty list
    /// binds no parameters and leaves the IN list empty.
    /// </summary>
    public Dictionary<int, Products> GetProductInfoByProductIDs(string IDs)
    {
        Dictionary<int, Products> result = new Dictionary<int, Products>();

        if (dbCmd == null)
        {
            dbCmd = dbConn.CreateCommand();
        }
        // fnBindIdList adds parameters to dbCmd, so it must run after the null check above has
        // created the command.
        string strSqlChildren = "select * from Products where Products.ID in (" + fnBindIdList(IDs) + ")";
        dbCmd.CommandText = strSqlChildren;
        reader = dbCmd.ExecuteReader();

        while (reader.Read())
        {
            Products tmpProduct = new Products();
            // ID, ProductCompanyID, CategoryID, Name, ImageURL and SmallImageURL are read without
            // null checks; DefaultSpecification and ButtonImageUrl are skipped when null and keep
            // the value a new Products gives them.
            tmpProduct.ID = reader.GetInt32(reader.GetOrdinal("ID")).ToString();
            if (!(reader.IsDBNull(reader.GetOrdinal("DefaultSpecification"))))
            {
                tmpProduct.DefaultSpecification = reader.GetString(reader.GetOrdinal("DefaultSpecification"));
            }
            tmpProduct.ProductCompanyID = reader.GetInt32(reader.GetOrdinal("ProductCompanyID"));
            tmpProduct.CategoryID = reader.GetInt32(reader.GetOrdinal("CategoryID"));
            tmpProduct.Name = reader.GetString(reader.GetOrdinal("Name"));

            tmpProduct.ImageURL = reader.GetString(reader.GetOrdinal("ImageURL"));

            tmpProduct.SmallImageURL = reader.GetString(reader.GetOrdinal("SmallImageURL"));

            if (!reader.IsDBNull(reader.GetOrdinal("ButtonImageUrl")))
            {
                tmpProduct.ButtonImageUrl = reader.GetString(reader.GetOrdinal("ButtonImageUrl"));
            }

            // DefaultFinallyPrice is read only when DefaultPriceID is non-null; a null price ID
            // sets both to 0, whatever DefaultFinallyPrice holds.
            if (!reader.IsDBNull(reader.GetOrdinal("DefaultPriceID")))
            {
                tmpProduct.DefaultPriceID = reader.GetInt32(reader.GetOrdinal("DefaultPriceID"));

                tmpProduct.DefaultFinallyPrice = reader.GetDouble(reader.GetOrdinal("DefaultFinallyPrice"));
            }
            else
            {
                tmpProduct.DefaultPriceID = 0;
                tmpProduct.DefaultFinallyPrice = 0.0;
            }

            if (!reader.IsDBNull(reader.GetOrdinal("IsMaterial")))
            {
                tmpProduct.IsMaterial = reader.GetBoolean(reader.GetOrdinal("IsMaterial"));
            }
            else
            {
                tmpProduct.IsMaterial = false;
            }
            if (!reader.IsDBNull(reader.GetOrdinal("CanSell")))
            {
                // CanSell is first read as a boolean; if that throws, it is read as a string and
                // only exactly "True" counts, so text such as "true" or "1" gives false; if that
                // also throws, CanSell is false.
                try
                {
                    tmpProduct.CanSell = reader.GetBoolean(reader.GetOrdinal("CanSell"));
                }
                catch (Exception error)
                {
                    try
                    {
                        string tmpCanSellString = reader.GetString(reader.GetOrdinal("CanSell"));
                        tmpProduct.CanSell = tmpCanSellString == "True" ? true : false;
                    }
                    catch (Exception error2)
                    {
                        tmpProduct.CanSell = false;
                    }
                }
            }
            else
            {
                tmpProduct.CanSell = false;
            }

            if (!reader.IsDBNull(reader.GetOrdinal("DefaultCrossedPrice")))
            {
                tmpProduct.DefaultCrossedPrice = reader.GetDouble(reader.GetOrdinal("DefaultCrossedPrice"));
            }
            else
            {
                tmpProduct.DefaultCrossedPrice = 0;
            }
            // Only the first row seen for an ID is stored; a later row with the same ID builds a
            // product that is discarded. Fields further down, such as isMiniVersion, are assigned
            // after this Add on the same tmpProduct.
            if (!result.ContainsKey(reader.GetInt32(reader.GetOrdinal("ID"))))
            {
                result.Add(reader.GetInt32(reader.GetOrdinal("ID")), tmpProduct);
            }

            tmpProduct.AreaSizeSquareMeters = 0;
            if (!reader.IsDBNull(reader.GetOrdinal("AreaSizeSquareMeters")))
            {
                tmpProduct.AreaSizeSquareMeters = 0;
            }
            else
            {
                tmpProduct.AreaSizeSquareMeters = 0;
            }

            // 新增 是否提供mini版本
            if (!reader.IsDBNull(reader.GetOrdinal("IsMiniVersion")))
            {
                // IsMiniVersion is tried as a boolean, then as an integer where 0 is false and any
                // other value true (2 gives true); if both reads throw it is false. A null column
                // makes no assignment, so isMiniVersion keeps its initial value.
                try
                {
                    tmpProduct.isMiniVersion = reader.GetBoolean(reader.GetOrdinal("IsMiniVersion"));
                }
                catch
                {
                    try
                    {
                        int tInt = reader.GetInt32(reader.GetOrdinal("IsMiniVersion"));
                        if (tInt == 0)
                        {
                            tmpProduct.isMiniVersion = false;
                        }
                        else
                        {
                            tmpProduct.isMiniVersion = true;
                        }
                    }
                    catch
                    {

                        tmpProduct.isMiniVersion = false;
                    }
                }
            }
            // RenderCanPassLight uses the same boolean-then-integer fallback and is likewise left
            // untouched when null.
            if (!reader.IsDBNull(reader.GetOrdinal("RenderCanPassLight")))
            {
                try
                {
                    tmpProduct.RenderCanPassLight = reader.GetBoolean(reader.GetOrdinal("RenderCanPassLight"));
                }
                catch
                {
                    try
                    {
                        int tInt = reader.GetInt32(reader.GetOrdinal("RenderCanPassLight"));
                        if (tInt == 0)
                        {
                            tmpProduct.RenderCanPassLight = false;
                        }
                        else
                        {
                            tmpProduct.RenderCanPassLight = true;
                        }
                    }
                    catch
                    {

                        tmpProduct.RenderCanPassLight = false;
                    }
                }
            }

        }
        reader.Close();
        // Removes the @ID parameters bound by fnBindIdList so the next command run on dbCmd starts
        // without them.
        dbCmd.Parameters.Clear();

        return result;
    }

    /// <summary>
    /// Turns a comma-separated ID string into numbered parameters on dbCmd and returns their names
    /// joined by commas, for use inside an IN list. It clears dbCmd's parameters first, so it must
    /// be called before any other parameter is bound for the same query, and dbCmd must already
    /// exist.
    /// </summary>
    private string fnBindIdList(string IDs)
    {
        dbCmd.Parameters.Clear();
        List<string> names = new List<string>();
        if (!string.IsNullOrEmpty(IDs))
        {
            string[] parts = IDs.Split(',');
            for (int i = 0; i < parts.Length; i++)
            {
                // Each part is trimmed of whitespace, then of single and double quotes, then of
                // whitespace again; for 12, '7',,"3" the parts give 12, 7, an empty part that is
                // skipped, and 3.
                string id = parts[i].Trim().Trim('\'', '"').Trim();
                if (id.Length == 0)
                {
                    continue;
                }
                // Names count bound parameters rather than using i, so skipped parts leave no
                // gaps: the example above yields "@ID0,@ID1,@ID2".
                string name = "@ID" + names.Count;
                IDbDataParameter idParam = dbCmd.CreateParameter();
                idParam.ParameterName = name;
                // Values are bound as strings, exactly as trimmed.
                idParam.Value = id;
                dbCmd.Parameters.Add(idParam);
                names.Add(name);
            }
        }
        // For null or empty input, or input of only commas, quotes and spaces, nothing is bound
        // and the empty string is returned.
        return string.Join(",", names.ToArray());
    }
    /// <summary>
    /// Returns, for each matching product ID, its CanSell value as an integer, with 0 when CanSell
    /// is null.
    /// </summary>
    public Dictionary<int, int> GetIfShowPriceByProductIDs(string IDs)
    {
        Dictionary<int, int> result = new Dictionary<int, int>();
        if (dbCmd == null)
        {
            dbCmd = dbConn.CreateCommand();
        }
        string strSqlChildren = "select ID,CanSell from Products where ID in (" + fnBindIdList(IDs) + ")";
        dbCmd.CommandText = strSqlChildren;
        reader = dbCmd.ExecuteReader();

        while (reader.Read())
        {
            if (reader.IsDBNull(reader.GetOrdinal("CanSell")))
            {
                result.Add(reader.GetInt32(reader.GetOrdinal("ID")), 0);
            }
            else
            {
                // CanSell is read only as an integer here, with no boolean or string fallback as
                // in GetProductInfoByProductIDs. Dictionary.Add throws on a repeated key, but the
                // IN list returns each table row once however often the input repeats an ID.
                result.Add(reader.GetInt32(reader.GetOrdinal("ID")), reader.GetInt32(reader.GetOrdinal("CanSell")));
            }
        }
        reader.Close();
        dbCmd.Parameters.Clear();

        return result;
    }
}
