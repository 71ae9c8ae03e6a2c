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
    /// Makes a shallow copy and gives it its own copies of the two textures,
    /// while the point and wall lists stay shared.
    /// </summary>
    public BoDaXianDto Clone()
    {
        //实现 BoDaXianTex, FloorTex 的克隆，保证背景色没有同步
        var clone = (BoDaXianDto)this.MemberwiseClone();
        if (BoDaXianTex != null)
            clone.BoDaXianTex = BoDaXianTex.Clone();
        if (FloorTex != null)
            clone.FloorTex = FloorTex.Clone();

        return clone;
    }
}
