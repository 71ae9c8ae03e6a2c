   /// <summary>
   /// Point with GUIDs and X/Y; Clone's memberwise copy shares nothing changeable, as fields are
   /// only strings and doubles.
   /// </summary>
   public class BoDaXianPointDto
    {
        public string GUID { get; set; }
        public string temporaryGUID { get; set; }
        public string ParentGUID { get; set; }
        public double X { get; set; }
        public double Y { get; set; }


    public BoDaXianPointDto Clone()   //克隆
    {
        return (BoDaXianPointDto)this.MemberwiseClone();
    }
}
