/*
 * Stores and reads rows of the SQLite MaterialLibrary table, and looks up the current login user's
 * IDs and a room type name. Every method shares the dbCmd command, creating it from dbConn on
 * first use, and the reader field, closing the reader after each statement so the command can run
 * the next one. insertMaterialLibraryData writes rows with DownloadStatus 0.
 * UpdateMaterialLibraryData later sets it to 1. getMaterialLibraryData, when given a category,
 * returns only rows at 1, so a material appears there only after both calls have run.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Data;
using UnityEngine.SceneManagement;
using System.Linq;
using Mono.Data.Sqlite;
using UnityEngine.UI;
using System;
using UnityEngine.Networking;

public partial class CDataBaseLocal
{
    #region addMaterialToLocalDB
    /// <summary>
    /// Upserts a batch of materials in one transaction, committed only after the whole list is
    /// written. With isClear set, rows are first deleted: by Type when categoryID is 0, otherwise
    /// by CategoryID. The type argument, not any value on the items, is written to every row.
    /// Example: categoryID 0, type 2, isClear true deletes all Type 2 rows, then each item is
    /// updated if its ID already exists or inserted otherwise.
    /// </summary>
    public void insertMaterialLibraryData(List<MaterialLibraryData> materialLibraryData, int categoryID, int type, bool isClear)
    {
        if (dbCmd == null)
        {
            dbCmd = dbConn.CreateCommand();
        }
        // BeginTransaction needs an open dbConn; attaching the transaction to the shared command
        // puts every statement below inside it.
        dbCmd.Transaction = dbConn.BeginTransaction();
        dbCmd.CommandTimeout = 120;
        dbCmd.CommandType = CommandType.Text;
        // Removes parameters left on the shared command by an earlier call.
        dbCmd.Parameters.Clear();
        if (isClear)
        {
            string s = string.Empty;
            if (categoryID == 0)
            {
                s = "delete from MaterialLibrary where Type = '" + type.ToString() + "'";
            }
            else
            {
                s = "delete from MaterialLibrary where CategoryID = '" + categoryID.ToString() + "'";
            }           
            dbCmd.CommandText = s;
            // Statements that return no rows still go through ExecuteReader; the reader is closed
            // at once because the shared command cannot run again while it is open.
            reader = dbCmd.ExecuteReader();
            reader.Close();
        }

        foreach (MaterialLibraryData materialData in materialLibraryData)
        {
            // Cleared per item because the same four parameter names are added again below; the
            // existence query itself uses none.
            dbCmd.Parameters.Clear();
            bool exist = false;
            string str = "select id from MaterialLibrary where id ='" + materialData.ID.ToString() + "'";
            dbCmd.CommandText = str;
            reader = dbCmd.ExecuteReader();
            // Any returned row marks the ID as present; the loop only drains the reader.
            while (reader.Read())
            {
                exist = true;
            }
            reader.Close();
            // AddTextParameter turns null into an empty string, so a null Name or URL is stored as
            // ''. The DownloadStatus reset, the update and the insert below all read these same
            // four parameters.
            AddTextParameter("@Name", materialData.Name);
            AddTextParameter("@DiffuseUrl", materialData.DiffuseUrl);
            AddTextParameter("@DisplayImageUrl", materialData.DisplayImageUrl);
            AddTextParameter("@RGBColor", materialData.RGBColor);
            // Updates keep the existing DownloadStatus unless the texture URL changed; new rows
            // always start at 0 (not downloaded).
            string strSql = null;
            // Runs before the update below, while the stored DiffuseUrl is still the old one, so a
            // changed texture URL sets DownloadStatus back to 0 and the new texture is downloaded.
            if (exist && !string.IsNullOrEmpty(materialData.DiffuseUrl))
            {
                strSql = string.Format(@"update MaterialLibrary set DownloadStatus= 0 where ID = '{0}' and  DiffuseUrl != @DiffuseUrl ",
                        materialData.ID);

                dbCmd.CommandText = strSql;
                reader = dbCmd.ExecuteReader();
                reader.Close();
            }
            if (exist)
            {
                //update
                strSql = string.Format(@"update MaterialLibrary set CategoryID='{0}',CompanyID='{1}',Name=@Name,DiffuseUrl=@DiffuseUrl,DisplayImageUrl=@DisplayImageUrl,RGBColor=@RGBColor,DiffuseWidth='{2}',DiffuseHeight='{3}',Type='{4}',Sequence='{5}' where ID = '{6}'",
                    materialData.CategoryID,
                    materialData.CompanyID,
                    materialData.DiffuseWidth,
                    materialData.DiffuseHeight,
                    type,
                    materialData.Sequence,
                    materialData.ID);

            }
            else
            {
                //Insert
                strSql = string.Format(@"insert into MaterialLibrary(ID ,CategoryID ,CompanyID ,Name, DiffuseUrl ,DisplayImageUrl ,RGBColor ,DiffuseWidth ,DiffuseHeight ,Type ,Sequence ,DownloadStatus ) VALUES ('{0}','{1}','{2}',@Name,@DiffuseUrl,@DisplayImageUrl,@RGBColor,'{3}','{4}','{5}','{6}','{7}')",
                      materialData.ID,
                      materialData.CategoryID,
                      materialData.CompanyID,
                      materialData.DiffuseWidth,
                      materialData.DiffuseHeight,
                      type,
                      materialData.Sequence,
                      0);
            }
            // Runs the update or insert chosen above, with this item's parameters still bound.
            dbCmd.CommandText = strSql;
            reader = dbCmd.ExecuteReader();
            reader.Close();
            
        }
        // Leaves the shared command with no parameters for the next caller, then commits the whole
        // batch.
        dbCmd.Parameters.Clear();
        dbCmd.Transaction.Commit();
    }

    /// <summary>
    /// Sets DownloadStatus to 1 in its own transaction. With a non-empty downloadURL it matches on
    /// DiffuseUrl and ignores matID, so every material sharing that texture URL is marked at once.
    /// With a null or empty URL it marks only the row whose ID equals matID. Example: two materials
    /// with the same DiffuseUrl are both marked by one call with that URL.
    /// </summary>
    public void UpdateMaterialLibraryData(int matID, string downloadURL)
    {
        if (dbCmd == null)
        {
            dbCmd = dbConn.CreateCommand();
        }
        dbCmd.Transaction = dbConn.BeginTransaction();
        dbCmd.CommandTimeout = 120;
        dbCmd.CommandType = CommandType.Text;
        dbCmd.Parameters.Clear();

        string com_text = "";

        if (!string.IsNullOrEmpty(downloadURL) && downloadURL.Length > 0) 
        {
            com_text = string.Format(@"update MaterialLibrary set DownloadStatus= 1 Where DiffuseUrl= @DiffuseUrl");
            AddTextParameter("@DiffuseUrl", downloadURL);
        }
        else
        {
             com_text = string.Format(@"update MaterialLibrary set DownloadStatus= 1 Where ID=" + matID.ToString());
        }

        dbCmd.CommandText = com_text;
        reader = dbCmd.ExecuteReader();
        reader.Close();
        dbCmd.Parameters.Clear();
        dbCmd.Transaction.Commit();
    }

    /// <summary>
    /// Adds a named parameter to the shared command and stores an empty string in place of null.
    /// Callers clear dbCmd.Parameters before adding, so names do not pile up across statements.
    /// </summary>
    private void AddTextParameter(string name, string value)
    {
        IDbDataParameter parameter = dbCmd.CreateParameter();
        parameter.ParameterName = name;
        parameter.Value = value ?? string.Empty;
        dbCmd.Parameters.Add(parameter);
    }

    /// <summary>
    /// Reads one page of materials. The offset is (pageNum - 1) * pageSize, so pages count from 1:
    /// pageNum 3 with pageSize 20 gives limit 20 offset 40. A non-zero categoryID returns only rows
    /// at DownloadStatus 1. A categoryID of 0 filters by type and returns rows whatever their
    /// status. No ORDER BY is given, so the row order is up to SQLite.
    /// </summary>
    public List<MaterialLibraryData> getMaterialLibraryData(int categoryID, int type, int pageNum, int pageSize)
    {
        List<MaterialLibraryData> materialLibraryData = new List<MaterialLibraryData>();

        if (dbCmd == null)
        {
            dbCmd = dbConn.CreateCommand();
        }
        string comandText = string.Empty;
        if (categoryID != 0)
        {
            comandText = "select * from MaterialLibrary where CategoryID = '" + categoryID.ToString() + "'and  DownloadStatus = 1 "
                  + " limit " + pageSize.ToString() + " offset " + ((pageNum - 1) * pageSize).ToString();
        }
        else
        {
            comandText = "select * from MaterialLibrary where Type = '" + type.ToString() + "'"
                  + " limit " + pageSize.ToString() + " offset " + ((pageNum - 1) * pageSize).ToString();
        }
        
        dbCmd.CommandText = comandText;
        reader = dbCmd.ExecuteReader();
        while (reader.Read())
        {
            MaterialLibraryData data = new MaterialLibraryData();
            // Columns are read by name with GetInt32 and GetString; CompanyID and Type are in the
            // row but are not copied into the result.
            data.ID = reader.GetInt32(reader.GetOrdinal("ID"));
            data.Name = reader.GetString(reader.GetOrdinal("Name"));
            data.CategoryID = reader.GetInt32(reader.GetOrdinal("CategoryID"));
            data.DiffuseUrl = reader.GetString(reader.GetOrdinal("DiffuseUrl"));
            data.DisplayImageUrl = reader.GetString(reader.GetOrdinal("DisplayImageUrl"));
            data.RGBColor = reader.GetString(reader.GetOrdinal("RGBColor"));
            data.DiffuseWidth = reader.GetInt32(reader.GetOrdinal("DiffuseWidth"));
            data.DiffuseHeight = reader.GetInt32(reader.GetOrdinal("DiffuseHeight"));
            data.Sequence = reader.GetInt32(reader.GetOrdinal("Sequence"));
            data.DownloadStatus = reader.GetInt32(reader.GetOrdinal("DownloadStatus"));
            materialLibraryData.Add(data);
        }
        reader.Close();

        return materialLibraryData;
    }
    #endregion

    #region 获取当前登录用户的CustomerID ComponyID
    /// <summary>
    /// 获取当前登录用户的CustomerID ComponyID
    /// </summary>
    /// <param name="customerID">当前登录用户ID</param>
    /// <param name="companyID">登录用户所在公司ID</param>
    public void getCustomerIDAndCompanyIDFromDB(out int customerID, out int companyID)
    {
        // Both outputs start at 0, and that is what the caller gets when no row has isCurrentLogin
        // = 1.
        customerID = 0;
        companyID = 0;
        if (dbCmd == null)
        {
            dbCmd = dbConn.CreateCommand();
        }
        string comandText = "select ID,CompanyID from D3User where isCurrentLogin = 1";
        // On iPad the current user is read from D3NewUser instead of D3User.
        if (ShareMethods.curDeviceType == MyDeviceType.iPad)
        {
            comandText = "select ID,CompanyID from D3NewUser where isCurrentLogin = 1";
        }

        dbCmd.CommandText = comandText;
        reader = dbCmd.ExecuteReader();
        // If several rows are flagged as current, the last one read sets the outputs.
        while (reader.Read())
        {
            customerID = reader.GetInt32(reader.GetOrdinal("ID"));
            // A NULL CompanyID leaves companyID at 0 while customerID is still set.
            if (!reader.IsDBNull(reader.GetOrdinal("CompanyID")))
            {
                companyID = reader.GetInt32(reader.GetOrdinal("CompanyID"));
            }
        }
        reader.Close();
    }
    #endregion

    #region 根据RoomTypeID获取数据库中户型名称
    /// <summary>
    /// 根据RoomTypeID获取数据库中户型名称
    /// </summary>
    /// <param name="roomTypeID">当前户型RoomTypeID</param>
    public string getDBRoomTypeNameByRoomTypeID(int roomTypeID)
	{
        // Returns an empty string when no row has this ID or its Name is NULL; with several
        // matches the last one read wins.
        string result = "";
        if (dbCmd == null)
        {
            dbCmd = dbConn.CreateCommand();
        }
        string comandText = "select Name from RoomTypeAndCode where ID = " + roomTypeID;

        dbCmd.CommandText = comandText;
        reader = dbCmd.ExecuteReader();
        while (reader.Read())
        {
            if (!reader.IsDBNull(reader.GetOrdinal("Name")))
            {
                result = reader.GetString(reader.GetOrdinal("Name"));
            }
        }
        reader.Close();
        return result;
    }
	#endregion
}
