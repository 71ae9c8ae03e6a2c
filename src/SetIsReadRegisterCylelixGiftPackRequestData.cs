/// <summary>
/// Names the customer whose register gift pack flag is set to read.
/// </summary>
public class SetIsReadRegisterCylelixGiftPackRequestData { 
    public int CustomerID { get; set; }
}
