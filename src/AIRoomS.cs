/*
 * Room entry with relation JSON text, style ID, type and GUID; product and image lists start
 * empty.
 */
using System.Collections.Generic;

    public class AIRoomS
    {
        public string ProRelationJson { get; set; }
        public int StyleID { get; set; }
        public string RoomType { get; set; }
        public string GUID { get; set; }
        public List<string> Products = new List<string>();
        public List<AIRoomImage> Images = new List<AIRoomImage>();
    }
