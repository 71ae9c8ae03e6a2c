/*
 * Reads product prices, price-option titles, dealer stores, favorite groups and screenshot records
 * from the local SQLite database into dictionaries and lists. Every query runs on the shared dbCmd
 * command, created lazily from dbConn, and its rows go through the shared reader field, which is
 * closed before the method returns. BindInList and BindInValues turn comma-separated ID strings
 * into numbered @p parameters. BindGuidParameter binds a single GUID filter. Both helpers clear
 * the command's parameters first. Because dbCmd and reader are single shared fields, two calls
 * running at once would overwrite each other's command text, parameters and reader.
 */
using System;
using System.Data;
using UnityEngine;
using Mono.Data.Sqlite;
using System.Collections.Generic;

public partial class CDataBaseLocal
{

    /// <summary>
    /// 根据价格ID查询包含该ID的价格档位信息，组成字典集合
    /// </summary>
    /// <param name="IDs"></param>
    /// <returns></returns>
    public Dictionary<int, List<string>> GetProductPriceOptionByPriceIDs(string IDs)
    {
        // Maps each PriceID to the titles of all its option rows, in the order the reader returns
        // them. IDs with no matching rows are absent from the result.
        Dictionary<int, List<string>> temDic = new Dictionary<int, List<string>>();

        // Creates the shared command on first use. BindInList below binds onto dbCmd, so this
        // check has to come before the SQL text is built.
        if (dbCmd == null)
            dbCmd = dbConn.CreateCommand();

        // BindInList fills dbCmd.Parameters with @p0, @p1 and so on, and returns their names. The
        // IDs therefore reach SQLite as parameter values rather than as SQL text.
        string sqlString = "select PriceID,PriceOptoinDetailTitle from ProductPriceDetails where PriceID in (" + BindInList(IDs) + ")";

        dbCmd.CommandText = sqlString;
        reader = dbCmd.ExecuteReader();

        while (reader.Read())
        {
            string content = "";
            // A NULL title is kept as an empty string, so the option still counts in its price's
            // list. Example: rows (5,A), (5,NULL) and (7,B) give {5: [A, empty], 7: [B]}.
            if (!reader.IsDBNull(reader.GetOrdinal("PriceOptoinDetailTitle")))
            {
                content = reader.GetString(reader.GetOrdinal("PriceOptoinDetailTitle"));
            }

            int priceID = reader.GetInt32(reader.GetOrdinal("PriceID"));
            // A PriceID's first row creates its list; later rows with the same ID append to it.
            if (temDic.ContainsKey(priceID))
            {
                temDic[priceID].Add(content);
            }
            else
            {
                List<string> contentList = new List<string>();
                contentList.Add(content);
                temDic.Add(priceID, contentList);
            }
        }
        // The reader is closed and the parameters are cleared, so the shared command carries
        // nothing into the next query.
        reader.Close();
        dbCmd.Parameters.Clear();
        return temDic;
    }


    /// <summary>
    /// 根据产品ID查询门店信息，返回门店集合
    /// </summary>
    /// <param name="IDs"></param>
    /// <returns></returns>
    public Dictionary<int, List<ProductJingXiaoShang>> GetProductStoreAddressByProductIDs(string IDs)
    {
        // Groups dealer and store rows by ProductID. Each product's list keeps the order in which
        // the database returned the rows.
        Dictionary<int, List<ProductJingXiaoShang>> temDic = new Dictionary<int, List<ProductJingXiaoShang>>();

        if (dbCmd == null)
            dbCmd = dbConn.CreateCommand();

        string sqlString = "select * from D3ProductJingXiaoShangDto where ProductID in (" + BindInList(IDs) + ")";

        dbCmd.CommandText = sqlString;
        reader = dbCmd.ExecuteReader();

        while (reader.Read())
        {
            // A new object is created for every row, so no two list entries share one instance.
            ProductJingXiaoShang temProJXS = new ProductJingXiaoShang();

            // A null in any of the text columns is read as null.
            temProJXS.ProductID = reader.GetInt32(reader.GetOrdinal("ProductID"));
            // ProductID and ID are read as integers without a null test. Only the text columns
            // below are checked for NULL.
            temProJXS.ID = reader.GetInt32(reader.GetOrdinal("ID"));
            temProJXS.Contacts = reader.IsDBNull(reader.GetOrdinal("Contacts")) ? null : reader.GetString(reader.GetOrdinal("Contacts"));
            temProJXS.address = reader.IsDBNull(reader.GetOrdinal("address")) ? null : reader.GetString(reader.GetOrdinal("address"));
            temProJXS.cityid = reader.IsDBNull(reader.GetOrdinal("cityid")) ? null : reader.GetString(reader.GetOrdinal("cityid"));
            temProJXS.BusinessHours = reader.IsDBNull(reader.GetOrdinal("BusinessHours")) ? null : reader.GetString(reader.GetOrdinal("BusinessHours"));
            temProJXS.ContactNumber = reader.IsDBNull(reader.GetOrdinal("ContactNumber")) ? null : reader.GetString(reader.GetOrdinal("ContactNumber"));
            temProJXS.DealerName = reader.IsDBNull(reader.GetOrdinal("DealerName")) ? null : reader.GetString(reader.GetOrdinal("DealerName"));

            // Same grouping as the price-option query: a product's first row creates its list, and
            // later rows append to it.
            if (temDic.ContainsKey(temProJXS.ProductID))
            {
                temDic[temProJXS.ProductID].Add(temProJXS);
            }
            else
            {
                List<ProductJingXiaoShang> temDicList = new List<ProductJingXiaoShang>();
                temDicList.Add(temProJXS);
                temDic.Add(temProJXS.ProductID, temDicList);
            }
        }
        reader.Close();
        dbCmd.Parameters.Clear();
        return temDic;
    }

    /// <summary>
    /// 根据价格ID查询对应的产品价格
    /// </summary>
    /// <param name="priceID"></param>
    /// <returns></returns>
    public double GetProPriceByPriceID(int priceID)
    {
        // Stays 0 when no row matches or FinallyPrice is NULL. A result of 0 therefore cannot tell
        // a zero price from a missing one.
        double temString = 0;
        // priceID is an int, so its text holds only digits and an optional minus sign. This query
        // binds no parameters.
        string sqlString = "select FinallyPrice from ProductPrices where ID = '" + priceID.ToString() + "'";

        if (dbCmd == null)
            dbCmd = dbConn.CreateCommand();

        dbCmd.CommandText = sqlString;
        reader = dbCmd.ExecuteReader();

        // If several rows match, each non-null price overwrites the one before, so the last one
        // read is returned.
        while (reader.Read())
        {
            if (!reader.IsDBNull(reader.GetOrdinal("FinallyPrice")))
            {
                temString = reader.GetDouble(reader.GetOrdinal("FinallyPrice"));
            }
        }
        reader.Close();
        return temString;
    }


    /// <summary>
    /// 根据产品价格ID查询多个价格，返回集合字典
    /// </summary>
    /// <param name="priceIDs">接收价格ID的String</param>
    /// <returns>返回以价格ID为key，价格为value的集合</returns>
    public Dictionary<int, double> GetProductPricesByPriceIDsStr(string priceIDs)
    {
        // Maps each price ID to its FinallyPrice as a double.
        Dictionary<int, double> temDic = new Dictionary<int, double>();
        if (dbCmd == null)
            dbCmd = dbConn.CreateCommand();

        string sqlString = "select ID,FinallyPrice from ProductPrices where ID in (" + BindInList(priceIDs) + ")";

        dbCmd.CommandText = sqlString;
        reader = dbCmd.ExecuteReader();

        while (reader.Read())
        {
            int priceID = reader.GetInt32(reader.GetOrdinal("ID"));

            // A NULL price is stored as 0.0, so the ID still appears in the result.
            // GetProPricesByPriceIDs handles this differently and drops such rows.
            double Price = 0.0;
            if (!reader.IsDBNull(reader.GetOrdinal("FinallyPrice")))
            {
                Price = reader.GetDouble(reader.GetOrdinal("FinallyPrice"));
            }
            // On a duplicate ID the first row read wins and later ones are ignored, so Add never
            // sees an existing key.
            if (!temDic.ContainsKey(priceID))
            {
                temDic.Add(priceID, Price);
            }
        }
        reader.Close();
        dbCmd.Parameters.Clear();
        return temDic;
    }

    /// <summary>
    /// Same lookup as GetProductPricesByPriceIDsStr, but it returns float prices and leaves out
    /// rows whose ID or FinallyPrice is NULL. A missing key means no usable price was found.
    /// Example: rows (3, 12.5) and (4, NULL) give {3: 12.5}.
    /// </summary>
    public Dictionary<int, float> GetProPricesByPriceIDs(string IDs)
    {
        if (dbCmd == null)
            dbCmd = dbConn.CreateCommand();

        string sqlString = "select ID,FinallyPrice from ProductPrices where ID in (" + BindInList(IDs) + ")";

        dbCmd.CommandText = sqlString;
        reader = dbCmd.ExecuteReader();
        Dictionary<int, float> temDic = new Dictionary<int, float>();

        while (reader.Read())
        {
            if (!reader.IsDBNull(reader.GetOrdinal("ID")) && !reader.IsDBNull(reader.GetOrdinal("FinallyPrice")))
            {
                int id = reader.GetInt32(reader.GetOrdinal("ID"));

                // As in the double version, the first row for an ID wins.
                if (!temDic.ContainsKey(id))
                {
                    temDic.Add(id, reader.GetFloat(reader.GetOrdinal("FinallyPrice")));
                }
            }
        }
        reader.Close();
        dbCmd.Parameters.Clear();
        return temDic;
    }

    private string BindInList(string values)
    {
        List<string> items = new List<string>();
        if (values != null)
        {
            foreach (string part in values.Split(','))
            {
                string item = part.Trim();
                // Quotes are stripped only when the first and last characters are the same quote
                // mark, so a mismatched pair stays as written. A quoted empty value such as ''
                // becomes an empty item and is still bound, because the empty-part skip is reached
                // only for unquoted parts.
                if (item.Length >= 2 && (item[0] == '\'' || item[0] == '"') && item[item.Length - 1] == item[0])
                    item = item.Substring(1, item.Length - 2);
                else if (item.Length == 0)
                    continue;
                items.Add(item);
            }
        }
        return BindInValues(items);
    }

    private string BindInValues(List<string> items)
    {
        dbCmd.Parameters.Clear();
        List<string> names = new List<string>();
        for (int i = 0; i < items.Count; i++)
        {
            IDbDataParameter param = dbCmd.CreateParameter();
            param.ParameterName = "@p" + i;
            long number;
            // A value is bound as a long only if it parses and prints back unchanged, so plain
            // integers compare as numbers and everything else as text. Example: 42 and -7 bind as
            // numbers. 007 and +5 parse but print as 7 and 5, so they stay strings. A value
            // outside long's range fails TryParse and also stays a string.
            if (long.TryParse(items[i], out number) && number.ToString() == items[i])
                param.Value = number;
            else
                param.Value = items[i];
            dbCmd.Parameters.Add(param);
            names.Add(param.ParameterName);
        }
        return string.Join(",", names.ToArray());
    }

    private void BindGuidParameter(string guid)
    {
        dbCmd.Parameters.Clear();
        IDbDataParameter guidParam = dbCmd.CreateParameter();
        guidParam.ParameterName = "@guid";
        guidParam.Value = (object)guid ?? "";
        dbCmd.Parameters.Add(guidParam);
    }




    //收藏室已使用
    public FavoritesGroup fnFavoritesGroupDataByGUID(string guid)
    {



        // Builds the favorites group in two queries. The first reads the group rows whose
        // GroupRelationGUID equals guid. The second reads every product whose GroupGUID is one of
        // those groups' GUIDs. Both lists start empty, so a guid with no groups returns an object
        // holding two empty lists rather than null.
        FavoritesGroup favGroup = new FavoritesGroup();
        favGroup.groupList = new List<HouseGroupProduct>();
        favGroup.groupProList = new List<RoomProductDto>();

        // Holds each group's GUID from the first query, to feed the IN list of the second.
        List<string> groupGUIDs = new List<string>();

        string sqlString = "SELECT * FROM FavoriteGroup WHERE GroupRelationGUID =  @guid";


        if (dbCmd == null)
            dbCmd = dbConn.CreateCommand();

        dbCmd.CommandText = sqlString;
        // BindGuidParameter clears the command's parameters, so values bound by an earlier query
        // do not carry into this one.
        BindGuidParameter(guid);
        reader = dbCmd.ExecuteReader();


        while (reader.Read())
        {
            HouseGroupProduct newGroup = new HouseGroupProduct();
            newGroup.GUID = reader.GetString(reader.GetOrdinal("GUID"));
            groupGUIDs.Add(newGroup.GUID);

            // HouseLayoutGUID and Products are left null; the group's products are returned
            // separately in groupProList.
            newGroup.HouseLayoutGUID = null;
            newGroup.Products = null;

            if (reader.IsDBNull(reader.GetOrdinal("ParentGUID")))
            {
                newGroup.ParentGUID = null;
            }
            else
            {
                newGroup.ParentGUID = reader.GetString(reader.GetOrdinal("ParentGUID"));
            }

            // GUID, Level and key are read without a null test, so those columns are expected to
            // be filled in every row.
            newGroup.Level = reader.GetInt32(reader.GetOrdinal("Level"));
            newGroup.key = reader.GetString(reader.GetOrdinal("key"));
   

            // When a layout value is NULL, a default is used: angel 0, coordinate 0_0, FlipStatus
            // 00 and realSize 100_100_100.
            if (reader.IsDBNull(reader.GetOrdinal("angel")))
            {
                newGroup.angel = 0;
            }
            else
            {
                newGroup.angel = reader.GetDouble(reader.GetOrdinal("angel"));
            }

            if (reader.IsDBNull(reader.GetOrdinal("coordinate")))
            {
                newGroup.coordinate = "0_0";
            }
            else
            {
                newGroup.coordinate = reader.GetString(reader.GetOrdinal("coordinate"));
            }

            if (reader.IsDBNull(reader.GetOrdinal("FlipStatus")))
            {
                newGroup.FlipStatus = "00";
            }
            else
            {
                newGroup.FlipStatus = reader.GetString(reader.GetOrdinal("FlipStatus"));
            }

            if (reader.IsDBNull(reader.GetOrdinal("realSize")))
            {
                newGroup.realSize = "100_100_100";
            }
            else
            {
                newGroup.realSize = reader.GetString(reader.GetOrdinal("realSize"));
            }

            // Every loaded group starts with DeleteStatus 0, whatever the table holds.
            newGroup.DeleteStatus = 0;



            favGroup.groupList.Add(newGroup);
        }


        // The first reader must be closed and its parameter cleared before the second query reuses
        // the shared command.
        reader.Close();
        dbCmd.Parameters.Clear();



        // BindInValues binds the collected GUIDs after the clear above. The left join keeps
        // products that have no matching Products row; for those, IsMaterial, IsMiniVersion and
        // RenderCanPassLight come back NULL. If no groups were found, the IN list is empty.
        sqlString = "SELECT FavoriteGroupProduct.*,Products.IsMaterial,Products.IsMiniVersion,Products.RenderCanPassLight FROM FavoriteGroupProduct left join Products on FavoriteGroupProduct.productID = Products.ID WHERE FavoriteGroupProduct.GroupGUID in(" + BindInValues(groupGUIDs) + ")";


        dbCmd.CommandText = sqlString;
        reader = dbCmd.ExecuteReader();




        while (reader.Read())
        {

            // Each loaded product gets id 0 and a new random gUID, so the same favorite read twice
            // gets different gUIDs. productID and the other stored columns are what tie it to the
            // data.
            RoomProductDto roomPro = new RoomProductDto();
            roomPro.id = "0";
            roomPro.gUID = System.Guid.NewGuid().ToString();
            roomPro.RoomDtoGuid = null;
            // productID, categoryID, productPriceID, price, the size, coordinate and flip strings,
            // isPendant, lightRange, lightness, angle, marginFloor, productOverdue, productRootID
            // and GroupGUID are all read without a null test, so those columns are expected to be
            // non-NULL.
            roomPro.productID = reader.GetString(reader.GetOrdinal("productID"));
            roomPro.categoryID = reader.GetInt32(reader.GetOrdinal("categoryID"));


            if (reader.IsDBNull(reader.GetOrdinal("productCompanyID")))
            {
                roomPro.productCompanyID = null;
            }
            else
            {
                roomPro.productCompanyID = reader.GetString(reader.GetOrdinal("productCompanyID"));
            }

            roomPro.productPriceID = reader.GetString(reader.GetOrdinal("productPriceID"));
            roomPro.price = reader.GetDouble(reader.GetOrdinal("price"));
            roomPro.originalSize = reader.GetString(reader.GetOrdinal("originalSize"));
            roomPro.realSize = reader.GetString(reader.GetOrdinal("realSize"));
            roomPro.coordinate = reader.GetString(reader.GetOrdinal("coordinate"));
            roomPro.FlipStatus = reader.GetString(reader.GetOrdinal("FlipStatus"));

            roomPro.isPendant = reader.GetInt32(reader.GetOrdinal("isPendant"));
            roomPro.wallGUID = null;

            roomPro.lightRange = reader.GetDouble(reader.GetOrdinal("lightRange"));
            roomPro.lightness = reader.GetDouble(reader.GetOrdinal("lightness"));
            // A NULL value counts as 0, including the case where the left join found no Products
            // row.
            if (!reader.IsDBNull(reader.GetOrdinal("isMaterial")))
            {
                roomPro.isMaterial = reader.GetInt32(reader.GetOrdinal("isMaterial"));
            }
            else
            {
                roomPro.isMaterial = 0;
            }
            roomPro.isInSaling = 0;
            roomPro.angle = reader.GetDouble(reader.GetOrdinal("angle"));

            // marginFloor goes through setProMarginFloor rather than a direct assignment, while
            // marginLeft is reset to 0.
            roomPro.setProMarginFloor(reader.GetDouble(reader.GetOrdinal("marginFloor")));
            roomPro.marginLeft = 0;

            roomPro.productTimeStamp = null;

            roomPro.productOverdue = reader.GetInt32(reader.GetOrdinal("productOverdue"));
            roomPro.productRootID = reader.GetString(reader.GetOrdinal("productRootID"));

            if (reader.IsDBNull(reader.GetOrdinal("ProductDtoTextureURL")))
            {
                roomPro.ProductDtoTextureURL = "";
            }
            else
            {
                roomPro.ProductDtoTextureURL = reader.GetString(reader.GetOrdinal("ProductDtoTextureURL"));
            }

            roomPro.DeleteStatus = 0;


            if (reader.IsDBNull(reader.GetOrdinal("ModelID")))
            {
                roomPro.ModelID = null;
            }
            else
            {
                roomPro.ModelID = reader.GetString(reader.GetOrdinal("ModelID"));

            }


           
            if (reader.IsDBNull(reader.GetOrdinal("MakeupID")))
            {
                roomPro.MakeupID = null;
            }
            else
            {
                roomPro.MakeupID = reader.GetString(reader.GetOrdinal("MakeupID"));

            }

            roomPro.UpProductGUID = null;

            roomPro.BeddingGUID = null;

            // A missing option identifier becomes the string 0. PriceOptionDetailID is stored as
            // an integer and converted to text.
            if (reader.IsDBNull(reader.GetOrdinal("PriceOptionalDetailGUID")))
            {
                roomPro.PriceOptionalDetailGUID = "0";
            }
            else
            {
                roomPro.PriceOptionalDetailGUID = reader.GetString(reader.GetOrdinal("PriceOptionalDetailGUID"));
            }

            if (reader.IsDBNull(reader.GetOrdinal("PriceOptionDetailID")))
            {
                roomPro.PriceOptionDetailID = "0";
            }
            else
            {
                roomPro.PriceOptionDetailID = reader.GetInt32(reader.GetOrdinal("PriceOptionDetailID")).ToString();
            }

            roomPro.GroupGUID = reader.GetString(reader.GetOrdinal("GroupGUID"));

            // isUserCreate and RelationProductID fall back to 0 when NULL.
            if (reader.IsDBNull(reader.GetOrdinal("isUserCreate")))
            {
                roomPro.isUserCreate = 0;
            }
            else
            {
                roomPro.isUserCreate = reader.GetInt32(reader.GetOrdinal("isUserCreate"));
            }

            if (reader.IsDBNull(reader.GetOrdinal("RelationProductID")))
            {
                roomPro.RelationProductID = 0;
            }
            else
            {
                roomPro.RelationProductID = reader.GetInt32(reader.GetOrdinal("RelationProductID"));
            }

            //是否是精简产品
            if (!reader.IsDBNull(reader.GetOrdinal("IsMiniVersion")))
            {
                // The flag may be stored as a boolean or as an integer. GetBoolean is tried first;
                // if it throws, GetInt32 is tried, where 0 means false and any other value true.
                // If both throw, the flag is false. When the column is NULL none of this runs, and
                // isMiniVersion keeps the new object's initial value.
                try
                {
                    roomPro.isMiniVersion = reader.GetBoolean(reader.GetOrdinal("IsMiniVersion"));
                }
                catch
                {
                    try
                    {
                        if (reader.GetInt32(reader.GetOrdinal("IsMiniVersion")) == 0)
                        {
                            roomPro.isMiniVersion = false;
                        }
                        else
                        {
                            roomPro.isMiniVersion = true;
                        }
                    }
                    catch
                    {
                        roomPro.isMiniVersion = false;
                    }


                }



            }
            
            //模型能否穿光
            if (!reader.IsDBNull(reader.GetOrdinal("RenderCanPassLight")))
            {
                // Same boolean-or-integer fallback as for IsMiniVersion, here for the light flag.
                // A NULL column likewise leaves the initial value in place.
                try
                {
                    roomPro.RenderCanPassLight = reader.GetBoolean(reader.GetOrdinal("RenderCanPassLight"));
                }
                catch
                {
                    try
                    {
                        if (reader.GetInt32(reader.GetOrdinal("RenderCanPassLight")) == 0)
                        {
                            roomPro.RenderCanPassLight = false;
                        }
                        else
                        {
                            roomPro.RenderCanPassLight = true;
                        }
                    }
                    catch
                    {
                        roomPro.RenderCanPassLight = false;
                    }


                }



            }
            




            favGroup.groupProList.Add(roomPro);

        }



        reader.Close();
        dbCmd.Parameters.Clear();




        return favGroup;



    }







    //获得户型对应的图片
    public List<D3ProductScreenshotRelationshipDto> getHouseImageByHouseGUID(string guid)
    {

        if (dbCmd == null)
            dbCmd = dbConn.CreateCommand();

        // Returns every screenshot row linked to the given house layout GUID, in the order the
        // database returns them.
        string sqlString = "SELECT * FROM D3ProductScreenshotRelationshipDto WHERE HouseLayoutSolutionDtoGUID = @guid";


        dbCmd.CommandText = sqlString;
        BindGuidParameter(guid);
        reader = dbCmd.ExecuteReader();


        List<D3ProductScreenshotRelationshipDto> screenshots = new List<D3ProductScreenshotRelationshipDto>();

        while (reader.Read())
        {
            D3ProductScreenshotRelationshipDto screenshot = new D3ProductScreenshotRelationshipDto();
            // A row without a Guid is still read but is not added to the result.
            bool isLogic = true;

            if (reader.IsDBNull(reader.GetOrdinal("Guid")))
            {
                isLogic = false;
            }
            else
            {
                screenshot.gUID = reader.GetString(reader.GetOrdinal("Guid"));
            }

            // roomGuid, downLoadUrl and SmallImageUrl are assigned only when non-NULL; otherwise
            // they keep the new object's initial values.
            if (!reader.IsDBNull(reader.GetOrdinal("roomGuid")))
            {

                screenshot.RoomGUID = reader.GetString(reader.GetOrdinal("roomGuid"));
            }


            if (!reader.IsDBNull(reader.GetOrdinal("downLoadUrl")))
            {

                screenshot.downLoadUrl = reader.GetString(reader.GetOrdinal("downLoadUrl"));
            }

            if (!reader.IsDBNull(reader.GetOrdinal("SmallImageUrl")))
            {

                screenshot.SmallImageUrl = reader.GetString(reader.GetOrdinal("SmallImageUrl"));
            }

            // When NULL, Type and CloudRenderProgress default to 0 and isMainPhoto to false.
            if (reader.IsDBNull(reader.GetOrdinal("Type")))
            {
                screenshot.Type = 0;
            }
            else
            {
                screenshot.Type = reader.GetInt32(reader.GetOrdinal("Type"));
            }


            if (reader.IsDBNull(reader.GetOrdinal("isMainPhoto")))
            {
                screenshot.isMainPhoto = false;
            }
            else
            {
                screenshot.isMainPhoto = reader.GetBoolean(reader.GetOrdinal("isMainPhoto"));
            }


            if (reader.IsDBNull(reader.GetOrdinal("isMainPhoto")))
            {
                screenshot.isMainPhoto = false;
            }
            else
            {
                screenshot.isMainPhoto = reader.GetBoolean(reader.GetOrdinal("isMainPhoto"));
            }

            if (reader.IsDBNull(reader.GetOrdinal("CloudRenderProgress")))
            {
                screenshot.CloudRenderProgress = 0;
            }
            else
            {
                screenshot.CloudRenderProgress = reader.GetInt32(reader.GetOrdinal("CloudRenderProgress"));
            }

            if (isLogic)
            {
                screenshots.Add(screenshot);
            }

        }


        reader.Close();
        dbCmd.Parameters.Clear();

        return screenshots;


    }

    //获得房间对应的图片
    public List<D3ProductScreenshotRelationshipDto> getHouseImageByRoomGUID(string guid)
    {
        if (dbCmd == null)
            dbCmd = dbConn.CreateCommand();

        // Same row mapping as getHouseImageByHouseGUID, but filtered by room. isMainPhoto and
        // CloudRenderProgress are not read, so they keep their initial values.
        string sqlString = "SELECT * FROM D3ProductScreenshotRelationshipDto WHERE roomGuid = @guid";


        dbCmd.CommandText = sqlString;
        BindGuidParameter(guid);
        reader = dbCmd.ExecuteReader();


        List<D3ProductScreenshotRelationshipDto> screenshots = new List<D3ProductScreenshotRelationshipDto>();

        while (reader.Read())
        {
            D3ProductScreenshotRelationshipDto screenshot = new D3ProductScreenshotRelationshipDto();
            bool isLogic = true;

            if (reader.IsDBNull(reader.GetOrdinal("Guid")))
            {
                isLogic = false;
            }
            else
            {
                screenshot.gUID = reader.GetString(reader.GetOrdinal("Guid"));
            }

            if (!reader.IsDBNull(reader.GetOrdinal("roomGuid")))
            {

                screenshot.RoomGUID = reader.GetString(reader.GetOrdinal("roomGuid"));
            }


            if (!reader.IsDBNull(reader.GetOrdinal("downLoadUrl")))
            {

                screenshot.downLoadUrl = reader.GetString(reader.GetOrdinal("downLoadUrl"));
            }

            if (!reader.IsDBNull(reader.GetOrdinal("SmallImageUrl")))
            {

                screenshot.SmallImageUrl = reader.GetString(reader.GetOrdinal("SmallImageUrl"));
            }

            if (reader.IsDBNull(reader.GetOrdinal("Type")))
            {
                screenshot.Type = 0;
            }
            else
            {
                screenshot.Type = reader.GetInt32(reader.GetOrdinal("Type"));
            }

            if (isLogic)
            {
                screenshots.Add(screenshot);
            }

        }


        reader.Close();
        dbCmd.Parameters.Clear();

        return screenshots;
    }

    public Dictionary<string, string> getNoSmallImgHouseImageByGUIDs(string guids)
    {

        if (dbCmd == null)
            dbCmd = dbConn.CreateCommand();

        // Maps each screenshot Guid in the comma-separated list to its SmallImageUrl, with a NULL
        // URL turned into an empty string. GUIDs not found in the table are absent from the
        // result.
        string sqlString = "SELECT Guid,SmallImageUrl FROM D3ProductScreenshotRelationshipDto WHERE Guid in(" + BindInList(guids) + ")";
        dbCmd.CommandText = sqlString;
        reader = dbCmd.ExecuteReader();


        Dictionary<string, string> urlDic = new Dictionary<string, string>();

        while (reader.Read())
        {

            bool isLogic = true;
            string Guid = "";
            string SmallImageUrl = "";


            // A row with a NULL Guid is skipped, since the Guid is the dictionary key.
            if (reader.IsDBNull(reader.GetOrdinal("Guid")))
            {
                isLogic = false;
            }
            else
            {
                Guid = reader.GetString(reader.GetOrdinal("Guid"));

                if (reader.IsDBNull(reader.GetOrdinal("SmallImageUrl")))
                {
                    SmallImageUrl = "";
                }
                else
                {
                    SmallImageUrl = reader.GetString(reader.GetOrdinal("SmallImageUrl"));


                }


            }

            if (isLogic)
            {
                // Dictionary.Add throws on a key already present, so each Guid is expected to
                // appear at most once among the matched rows.
                urlDic.Add(Guid, SmallImageUrl);
            }

        }


        reader.Close();
        dbCmd.Parameters.Clear();


        return urlDic;





    }
}
