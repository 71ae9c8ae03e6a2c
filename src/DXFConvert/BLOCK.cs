namespace DXFConvert
{
    /// <summary>
    /// A block definition: its name (2), base point (10, 20) and the entities inside it.
    /// </summary>
    public class BLOCK : DXFEntities
    {
        public string C2;
        public double C10;
        public double C20;
    }
}
