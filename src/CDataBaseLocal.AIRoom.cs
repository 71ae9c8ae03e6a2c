using System.Collections.Generic;

public partial class CDataBaseLocal
{
    /// <summary>
    /// Stores the AI rooms fetched for the AI-room page, one row per GUID, so a dropped room can be
    /// read back by fnGetAIRoomDataByGUID. ProductIDs are kept comma-separated.
    /// </summary>
    public void fnSaveAIRoomDatas(List<AIRoomsData> rooms)
    {
        if (dbCmd == null)
        {
            dbCmd = dbConn.CreateCommand();
        }
        dbCmd.Transaction = dbConn.BeginTransaction();
        foreach (AIRoomsData room in rooms)
        {
            fnSetCommandWithParams("delete from AiRooms where GUID = @p0", room.GUID);
            dbCmd.ExecuteNonQuery();
            fnSetCommandWithParams("insert into AiRooms (GUID, StyleID, RoomType, JsonFilePath, ImageFilePath, SmallImageFilePath, ProductIDs, SolutionJsonUrl) VALUES (@p0,@p1,@p2,@p3,@p4,@p5,@p6,@p7)",
                room.GUID, room.StyleID, room.RoomType, room.JsonFilePath, room.ImageFilePath, room.SmallImageFilePath,
                room.ProductIDs == null ? "" : string.Join(",", room.ProductIDs), room.SolutionJsonUrl);
            dbCmd.ExecuteNonQuery();
        }
        dbCmd.Transaction.Commit();
    }
}
