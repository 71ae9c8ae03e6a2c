using System.Collections.Generic;

    /// <summary>
    /// Skirting outline for a room, made of its own points and walls.
    /// </summary>
    public class BoDaXianDto
    {
        public string GUID { get; set; }
        public string RoomGUID { get; set; }
        public double Width { get; set; }
        public int DeleteStatus { get; set; }
        public List<BoDaXianWallDto> BoDaXianWalls;
        public List<BoDaXianPointDto> BoDaXianPoints;
        public MyTextureDto BoDaXianTex { get; set; }
        public MyTextureDto FloorTex { get; set; }
        public int MyType { get; set; }
        public double DistanceWall { get; set; }
        public double Area { get; set; }


    /// <summary>
    /// Replaces this object's two textures with copies before the shallow copy. The original and
    /// the clone then share these new textures, while the point and wall lists stay shared.
    /// </summary>
    public BoDaXianDto Clone()
    {
        //实现 BoDaXianTex, FloorTex 的克隆，保证背景色没有同步
        if (BoDaXianTex != null)
            BoDaXianTex = BoDaXianTex.Clone();
        if (FloorTex != null)
            FloorTex = FloorTex.Clone();

        return (BoDaXianDto)this.MemberwiseClone();
    }
}
