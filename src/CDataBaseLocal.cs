/*
 * Reads and writes a client-side SQLite database for product download records, house layouts,
 * user-uploaded images, AI rooms and price options. OpenDB must run first, because every query
 * method builds its command from the connection it opens. All queries share one command object and
 * one reader field. The command is created lazily on first use, and each query rebinds its
 * parameters through fnSetCommandWithParams. Only fnUpdateLoadStatusModel and
 * insertCustomerUploadImageToDB wrap their statements in a transaction, which they commit at the
 * end; CloseDB releases the reader, the command and the connection in that order.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Mono.Data.Sqlite;
using System;
using System.Data;

/// <summary>
/// 配合客户端本地数据库操作方法(SQLite数据库)
/// </summary>
public partial class CDataBaseLocal
{
    /// <summary>
    /// Set by OpenDB and cleared by CloseDB; while it is null, the query methods cannot create
    /// their command.
    /// </summary>
    private IDbConnection dbConn;                       //主要数据库访问对象
    /// <summary>
    /// dbCmd is shared by every query method and created on first use; dbCmdChild is not used in
    /// this class.
    /// </summary>
    private IDbCommand dbCmd, dbCmdChild;               //数据库查询对象
    /// <summary>
    /// reader holds the result of the most recent query and is overwritten by the next one;
    /// readerchild is not used here.
    /// </summary>
    private IDataReader readerchild, reader;            //数据流对象

    #region 数据库连接和关闭方法

    /// <summary>  
    /// 链接到某个指定的数据库  
    /// </summary>  
    public void OpenDB(string path)
    {
        // A null or empty path leaves any existing connection untouched and opens nothing.
        if (!string.IsNullOrEmpty(path))
        {
            // The path string is handed to SqliteConnection as its connection string.
            dbConn = new SqliteConnection(path);
            dbConn.Open();
        }
    }
    /// <summary>  
    /// 关闭数据库链接  
    /// </summary>  
    public void CloseDB()
    {
        // The reader is closed before the command is disposed, and the command before the
        // connection is closed, so each object is released before the object it depends on.
        if (reader != null)
        {
            reader.Close();
            reader = null;
        }
        if (dbCmd != null)
        {
            dbCmd.Dispose();
            // Setting dbCmd to null makes the next query method build a fresh command from
            // whatever connection is open at that time.
            dbCmd = null;
        }
        if (dbConn != null)
        {
            dbConn.Close();
            dbConn = null;
        }
    }

    #endregion

    /// <summary>
    /// 设置查询语句并以参数 @p0, @p1 ... 绑定取值
    /// </summary>
    private void fnSetCommandWithParams(string sql, params object[] values)
    {
        // Clearing first keeps parameters from an earlier query on the shared command from being
        // bound again.
        dbCmd.Parameters.Clear();
        dbCmd.CommandText = sql;
        if (values == null)
        {
            // A params call with no arguments passes an empty array rather than null, so the loop
            // below simply binds nothing in that case.
            return;
        }
        for (int i = 0; i < values.Length; i++)
        {
            IDbDataParameter param = dbCmd.CreateParameter();
            // Names follow argument position: fnSetCommandWithParams(sql, "7", "1") binds @p0 =
            // "7" and @p1 = "1", matching the placeholders written into each SQL string.
            param.ParameterName = "@p" + i;
            // Every value is bound as text, so numbers, including the long and int arguments,
            // reach SQLite as their string form.
            param.Value = Convert.ToString(values[i]);
            dbCmd.Parameters.Add(param);
        }
    }

    public void fnUpdateLoadStatusModel(string strProductID,string strRenew)
    {
        // On Windows devices the download record is not written at all.
        if (ShareMethods.curDeviceType == MyDeviceType.Windows)
        {
            return;
        }

        if (dbCmd == null)
        {
            dbCmd = dbConn.CreateCommand();
        }

        // The product lookup, the existence check and the update or insert below all run inside
        // this one transaction, which is committed at the end.
        dbCmd.Transaction = dbConn.BeginTransaction();
        dbCmd.CommandTimeout = 120;
        dbCmd.CommandType = CommandType.Text; // 命令类型为text文本类型

        string proProductSQL = "select Name,ImageURL from Products where Products.ID = @p0";
        fnSetCommandWithParams(proProductSQL, strProductID);
        reader = dbCmd.ExecuteReader();

        string t_proName = null;
        string t_proImageUrl = null;
        //3.读取数据
        while (reader.Read())
        {
            // 查询字段是否为空
            if (!reader.IsDBNull(reader.GetOrdinal("Name")))	//获取字段名称的整数索引
            {
                // If several product rows matched, the last row read supplies the name and the
                // image URL.
                t_proName = reader.GetString(reader.GetOrdinal("Name"));
            }

            // 查询字段是否为空
            if (!reader.IsDBNull(reader.GetOrdinal("ImageURL")))	//获取字段名称的整数索引
            {
                t_proImageUrl = reader.GetString(reader.GetOrdinal("ImageURL"));
            }
        }
        reader.Close();

        // A download record is written only when the product exists and both its Name and ImageURL
        // are non-null; otherwise nothing is written, but the transaction is still committed.
        if (t_proName != null && t_proImageUrl != null)
        {
            bool isExist = false;
            //判断记录列表中是否存在该记录
            string proDownloadSQL = "select Name from DownloadManagerList where DownloadType = 'Furnitures_single' and ID = @p0";
            fnSetCommandWithParams(proDownloadSQL, strProductID);
            reader = dbCmd.ExecuteReader();
            while (reader.Read())
            {
                // Any matching row counts; the Name value itself is never read.
                isExist = true;


            }
            reader.Close();

            string sqlText = null;
            string t_renew = strRenew;
            // Upsert: an existing 'Furnitures_single' record for this ID only has its
            // DownloadStatus set to strRenew, while a missing one gets a new row.
            if (isExist)//如果存在则只更新数据
            {
                sqlText = "update DownloadManagerList set DownloadStatus = @p0 where DownloadType = 'Furnitures_single' and ID = @p1";
                fnSetCommandWithParams(sqlText, t_renew, strProductID);
            }
            else//不存在则需要插入数据
            {
                sqlText = "INSERT INTO DownloadManagerList (ID ,Name ,DownloadUrl ,DownloadType ,DownloadStatus,FinishTime,resourceSize) VALUES (@p0,@p1,@p2,'Furnitures_single',@p3,@p4,0)";
                // FinishTime is the local time formatted as, for example, 2024-05-01 13:05:09, and
                // resourceSize starts at 0.
                fnSetCommandWithParams(sqlText, strProductID, t_proName, t_proImageUrl, t_renew, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            }

            // ExecuteReader runs the update or insert; the reader is closed at once because these
            // statements return no rows.
            reader = dbCmd.ExecuteReader();
            reader.Close();
        }
        dbCmd.Transaction.Commit();
    }

    public int fnGetHouseLayoutIDByGUID(string guid)
    {
        if (dbCmd == null)
        {
            dbCmd = dbConn.CreateCommand();
        }
        
        // Stays 0 when no layout has this GUID.
        int task_id = 0;

        string taskStatusSQL = "SELECT id FROM HouseLayoutSolutionDto WHERE gUID = @p0";
        fnSetCommandWithParams(taskStatusSQL, guid);
        reader = dbCmd.ExecuteReader();

        //3.读取数据
        while (reader.Read())
        {
            // With several matching rows, the id of the last one read is returned.
            task_id = reader.GetInt32(0);

        }
        reader.Close();
        return task_id;
    }

    public void fnCheckHouseLayoutDownloadStatus()
    {
        if (dbCmd == null)
        {
            dbCmd = dbConn.CreateCommand();
        }

        //重新整理product的id list,删除不合法的id
        for (int j = ShareMethods.currentProgramData.houseLayoutProIDs.Count - 1; j >= 0; j--)
        {
            if (string.IsNullOrEmpty(ShareMethods.currentProgramData.houseLayoutProIDs[j]) || ShareMethods.currentProgramData.houseLayoutProIDs[j].Length > 10)
            {
                // The loop runs from the end so that RemoveAt shifts only indices that have
                // already been checked; IDs that are null, empty or longer than 10 characters are
                // removed from the shared list itself.
                ShareMethods.currentProgramData.houseLayoutProIDs.RemoveAt(j);
            }
            
        }


        string houseProList = "";
        for (int i = 0; i < ShareMethods.currentProgramData.houseLayoutProIDs.Count; i++)
        {
            // Builds one placeholder per remaining ID, for example "@p0,@p1,@p2" for three IDs, so
            // the IN list is bound as parameters.
            houseProList += (i == 0 ? "" : ",") + "@p" + i;
        }


        string proLoadStatusCountSQL = "SELECT count() from DownloadManagerList where DownloadType = 'Furnitures_single' and ID in (" + houseProList + ")";
        // The list's array order matches the placeholder numbers, so houseLayoutProIDs[i] binds to
        // @pi.
        fnSetCommandWithParams(proLoadStatusCountSQL, ShareMethods.currentProgramData.houseLayoutProIDs.ToArray());
        reader = dbCmd.ExecuteReader();
        int totalSucCount = 0;
        //3.读取数据
        while (reader.Read())
        {
            totalSucCount = (int)reader.GetInt32(0);
        }
        reader.Close();

        // The layout is marked as loaded only when the number of download records equals the
        // number of product IDs and originalGUID is non-empty. For example, 5 IDs with 5 records
        // sets statusLoad to '1', while 4 records leaves the layout unchanged.
        if (totalSucCount== ShareMethods.currentProgramData.houseLayoutProIDs.Count && ShareMethods.currentProgramData.originalGUID!=null 
            && ShareMethods.currentProgramData.originalGUID != "" && (ShareMethods.currentProgramData.originalGUID.Length > 0))
        {
            string sqlText = "update HouseLayoutSolutionDto set statusLoad = '1' where gUID = @p0";
            fnSetCommandWithParams(sqlText, ShareMethods.currentProgramData.originalGUID);
            reader = dbCmd.ExecuteReader();
            reader.Close();

        }
    }

    public void insertCustomerUploadImageToDB(List<GetCustomerUploadImageData> UserImages)
    {
        if (dbCmd == null)
        {
            dbCmd = dbConn.CreateCommand();
        }

        dbCmd.Transaction = dbConn.BeginTransaction();
        dbCmd.CommandTimeout = 120;
        dbCmd.CommandType = CommandType.Text; // 命令类型为text文本类型

        // Each image is replaced within the single transaction begun above: its old row, found by
        // GUID, is deleted, and then a new row is inserted.
        foreach (GetCustomerUploadImageData data in UserImages)
        {

            string customUploadImageSQL = "delete from UserCustomImage where GUID = @p0";
            fnSetCommandWithParams(customUploadImageSQL, data.GUID);
            reader = dbCmd.ExecuteReader();
            reader.Close();

            string insert = "insert into UserCustomImage (ID,GUID, DownloadUrl,State, DefaultWidth, DefaultHeight, CreateOn,CategoryGUID, StyleType,DownloadThumb, ImageName) " +
                "VALUES (@p0,@p1,@p2,@p3,@p4,@p5,@p6,@p7,@p8,@p9,@p10)";
            // The value list follows the column order of the insert, and State is always written
            // as 1.
            fnSetCommandWithParams(insert,
                data.ID, data.GUID, data.DownloadUrl, 1, data.DefaultWidth, data.DefaultHeight, data.CreateOn, data.CategoryID, data.Style,data.DownloadUrlThumb,data.Name);
            reader = dbCmd.ExecuteReader();
            reader.Close();
        }
        dbCmd.Transaction.Commit();

    }

    public UserCustomImage fnGetUserCustomImageData(string customID)
    {
        string proLoadStatusSQL = "select * from UserCustomImage where GUID = @p0";

        if (dbCmd == null)
        {
            dbCmd = dbConn.CreateCommand();
        }
        fnSetCommandWithParams(proLoadStatusSQL, customID);
        reader = dbCmd.ExecuteReader();

        // A new object is returned even when no row matches; in that case none of its fields are
        // filled.
        UserCustomImage data = new UserCustomImage();
        //3.读取数据
        while (reader.Read())
        {
            data.GUID = customID;
            // The integer ID is turned into a string by concatenating it with an empty literal.
            data.ID = reader.GetInt32(reader.GetOrdinal("ID")) + "";
            data.DownloadUrl = reader.GetString(reader.GetOrdinal("DownloadUrl"));
            data.State = reader.GetInt32(reader.GetOrdinal("State"));
            data.DefaultWidth = reader.GetDouble(reader.GetOrdinal("DefaultWidth"));
            data.DefaultHeight = reader.GetDouble(reader.GetOrdinal("DefaultHeight"));

        }
        reader.Close();
        return data;

    }

    public string fnGetD3ProductTexDownloadNameByProID(long strProductID)
    {
        string proLoadStatusSQL = "select ProductModelTextures.ImageU3DUrl from ProductModelTextures where ModelID = (SELECT ProductModels.ID FROM ProductModels WHERE ProductID =  @p0)";

        if (dbCmd == null)
        {
            dbCmd = dbConn.CreateCommand();
        }

        // The numeric product ID is converted to text before binding, like every other parameter
        // value.
        fnSetCommandWithParams(proLoadStatusSQL, strProductID.ToString());
        reader = dbCmd.ExecuteReader();

        string texPath = null;

        //3.读取数据
        while (reader.Read())
        {
            // 查询字段是否为空
            if (!reader.IsDBNull(reader.GetOrdinal("ImageU3DUrl")))	//获取字段名称的整数索引
            {
                // Returns null when there is no texture row or when ImageU3DUrl is NULL; with
                // several rows, the last non-null value wins.
                texPath = reader.GetString(reader.GetOrdinal("ImageU3DUrl"));
            }
        }
        reader.Close();
        return texPath;

    }

    public MyDBAIRoomData fnGetAIRoomDataByGUID(string guid)
    {
        MyDBAIRoomData airoomdata = new MyDBAIRoomData();

        if (dbCmd == null)
        {
            dbCmd = dbConn.CreateCommand();
        }

        string sqlForRooms = "select * from AiRooms where GUID = @p0";
        fnSetCommandWithParams(sqlForRooms, guid);
        reader = dbCmd.ExecuteReader();
        while (reader.Read())
        {
            // GUID is set only when a row exists, so an unmatched GUID returns an object with
            // every field left at its default value.
            airoomdata.GUID = guid;

            // Each column is copied only when it is not NULL, so NULL columns keep the object's
            // default value.
            if (!reader.IsDBNull(reader.GetOrdinal("StyleID")))
            {
                airoomdata.StyleID = reader.GetInt32(reader.GetOrdinal("StyleID"));
            }
            if (!reader.IsDBNull(reader.GetOrdinal("RoomType")))
            {
                airoomdata.RoomType = reader.GetInt32(reader.GetOrdinal("RoomType"));
            }
            if (!reader.IsDBNull(reader.GetOrdinal("JsonFilePath")))
            {
                airoomdata.JsonFilePath = reader.GetString(reader.GetOrdinal("JsonFilePath"));
            }
            if (!reader.IsDBNull(reader.GetOrdinal("ImageFilePath")))
            {
                airoomdata.ImageFilePath = reader.GetString(reader.GetOrdinal("ImageFilePath"));
            }
            if (!reader.IsDBNull(reader.GetOrdinal("SmallImageFilePath")))
            {
                airoomdata.SmallImageFilePath = reader.GetString(reader.GetOrdinal("SmallImageFilePath"));
            }
            if (!reader.IsDBNull(reader.GetOrdinal("ProductIDs")))
            {
                airoomdata.ProductIDs = reader.GetString(reader.GetOrdinal("ProductIDs"));
            }
            if (!reader.IsDBNull(reader.GetOrdinal("SolutionJsonUrl")))
            {
                // The SolutionJsonUrl column is stored in AIHouseJsonURL.
                airoomdata.AIHouseJsonURL = reader.GetString(reader.GetOrdinal("SolutionJsonUrl"));
            }

        }
        reader.Close();

        return airoomdata;

    }

    /// <summary>
    /// 根据ID获取价格选项详情及对应模型贴图的ImageU3DUrl和尺寸
    /// </summary>
    /// <returns>价格选项详情</returns>
    /// <param name="dID">ID</param>
    public ProductPriceOptionDetails fnGetD3ProductPriceOptionDetailByIDOrGUID(string dID,string dGUID)
    {
        ProductPriceOptionDetails proModel = new ProductPriceOptionDetails();

        if (dbCmd == null)
        {
            dbCmd = dbConn.CreateCommand();
        }
        string sqlForPost = null;
        // A null, empty or "0" ID returns null before any query runs, so callers must handle a
        // null result.
        if (dID!=null&&dID !=""&& dID != "0" && dID.Length != 0) {
            
            sqlForPost = "select * from ProductPriceOptionDetails where ID = @p0";
        }
        else
        {
            // ProductPriceOptionDetails has no GUID column, so a GUID alone finds no row.
            return null;
        }
        fnSetCommandWithParams(sqlForPost, dID);
        reader = dbCmd.ExecuteReader();
        //3.读取数据
        while (reader.Read())
        {
            // Each detail field is set only when its column is not NULL, and the integer
            // PriceOptionID is stored as a string.
            if (!reader.IsDBNull(reader.GetOrdinal("ID")))
            {
                proModel.ID = reader.GetInt32(reader.GetOrdinal("ID"));
            }
            if (!reader.IsDBNull(reader.GetOrdinal("PriceOptionID")))
            {
                proModel.PriceOptionID = reader.GetInt32(reader.GetOrdinal("PriceOptionID")) + "";
            }

            if (!reader.IsDBNull(reader.GetOrdinal("ProductDraftID")))
            {
                proModel.ProductDraftID = reader.GetString(reader.GetOrdinal("ProductDraftID"));
            }



        }
        reader.Close();
        sqlForPost = "select ProductModelTextures.ImageU3DUrl,ProductModelTextures.Width,ProductModelTextures.Height from ProductModelTextures where ModelID = (SELECT ProductModels.ID FROM ProductModels WHERE ProductID =  @p0)";


        // The same dID string is bound as the ProductID in the texture subquery.
        fnSetCommandWithParams(sqlForPost, dID);
        reader = dbCmd.ExecuteReader();
        //3.读取数据
        while (reader.Read())
        {
            if (!reader.IsDBNull(reader.GetOrdinal("ImageU3DUrl")))
            {
                proModel.ImageU3DUrl = reader.GetString(reader.GetOrdinal("ImageU3DUrl"));
            }

            if (!reader.IsDBNull(reader.GetOrdinal("Width")))
            {
                proModel.Width = reader.GetDouble(reader.GetOrdinal("Width"));
            }

            if (!reader.IsDBNull(reader.GetOrdinal("Height")))
            {
                proModel.Height = reader.GetDouble(reader.GetOrdinal("Height"));
            }

        }
        reader.Close();

        // Texture fields stay at their defaults when the texture query returns no rows.
        return proModel;

    }

    public void fnGroupDownloadedUpdateDB(string groupGUID)
    {
        string favoriteGroupUpdateSQL = "update FavoriteGroupRelation set allProIsDownloaded = '1' where GUID = @p0";

        if (dbCmd == null)
        {
            dbCmd = dbConn.CreateCommand();
        }
        fnSetCommandWithParams(favoriteGroupUpdateSQL, groupGUID);
        // Running the update through ExecuteReader and closing the reader at once frees the shared
        // command for the next query.
        reader = dbCmd.ExecuteReader();
        reader.Close();


    }

    public long getTextureIDByProductID(string proID)
    {
        long proID_Int = 0;
        string proTextureSQL = "select ID from ProductModelTextures where ProductID = @p0";
        
        if (dbCmd == null)
        {
            dbCmd = dbConn.CreateCommand();
        }

        fnSetCommandWithParams(proTextureSQL, proID);
        reader = dbCmd.ExecuteReader();
        //3.读取数据
        while (reader.Read())
        {
            // Returns 0 both when no row matches and when the ID column is NULL; with several
            // rows, the last one read wins.
            if (reader.IsDBNull(reader.GetOrdinal("ID")))
            {
                proID_Int = 0;
            }
            else
            {
                proID_Int = reader.GetInt64(reader.GetOrdinal("ID"));
            }

        }
        reader.Close();
        return proID_Int;
    }

    public bool fnCheckHouseNeedFixGUIDByGUID(string guid)
    {
        //首先判断FixHouseLayoutAutoUpload表是否存在，如果不存在则所有house均不需要替换guid
        string sqlForRooms = "select name from sqlite_master where type = 'table' and name = 'FixHouseLayoutAutoUpload'";
        if (dbCmd == null)
        {
            dbCmd = dbConn.CreateCommand();
        }
        // Called with no values, so only the SQL text is set and no parameters remain on the
        // command.
        fnSetCommandWithParams(sqlForRooms);
        reader = dbCmd.ExecuteReader();
        bool isTableExist = false;
        // Checking sqlite_master first means the lookup below runs only when
        // FixHouseLayoutAutoUpload exists, so it never queries a table that is absent.
        while (reader.Read())
        {
            isTableExist = true;
        }
        reader.Close();

        bool doesHouseNeedFixedGUID = false;

        //如果表存在
        if (isTableExist)
        {
            //查找对应guid的数据是否含有
            string checkHouseSQL = "select * from FixHouseLayoutAutoUpload where SolutionGUID = @p0";
            if (dbCmd == null)
            {
                dbCmd = dbConn.CreateCommand();
            }
            fnSetCommandWithParams(checkHouseSQL, guid);
            reader = dbCmd.ExecuteReader();

            // Any row with this SolutionGUID means the house needs its GUID fixed.
            while (reader.Read())
            {
                doesHouseNeedFixedGUID = true;
            }
            reader.Close();
        }
        return doesHouseNeedFixedGUID;
    }

    public void fnDeleteHouseImageData(List<string> guids)
    {
        string guidsCombine = "";
        for (int i = 0; i < guids.Count; i++)
        {
            // Produces one placeholder per GUID, for example "@p0,@p1" for two GUIDs.
            guidsCombine += (i == 0 ? "" : ",") + "@p" + i;
        }



        string checkHouseScreenshotExistSQL = "delete from D3ProductScreenshotRelationshipDto where HouseLayoutSolutionDtoGUID in ("+ guidsCombine + ")";
        if (dbCmd == null)
        {
            dbCmd = dbConn.CreateCommand();
        }
        // Deletes every screenshot relationship row whose layout GUID is in the list, in one
        // statement.
        fnSetCommandWithParams(checkHouseScreenshotExistSQL, guids.ToArray());
        reader = dbCmd.ExecuteReader();
        reader.Close();

    }

}
