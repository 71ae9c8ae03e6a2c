/// <summary>
/// Payment details as display strings: method, payer type, and terms as both a code and a
/// description.
/// </summary>
public class Payment
{
    public string MethodDescription { get; set; }

    public string PayerTypeDescription { get; set; }

    public string PaymentTermsCode { get; set; }


    /// <summary>
    /// 付款方式
    /// </summary>
    public string PaymentTermsDescription { get; set; }
}
