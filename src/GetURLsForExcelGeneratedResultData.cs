/// <summary>
/// One Excel export job record: job, company and order IDs, template and result paths, result
/// format, recipient email, status code, error text, audit fields and the result URL.
/// </summary>
public class GetURLsForExcelGeneratedResultData
{
    public int ID { get; set; }


    public int CompanyID { get; set; }


    public int OrderID { get; set; }


    public string TemplateLocalPath { get; set; }


    public string ResultFormat { get; set; }


    public string ReceiverEmailAddress { get; set; }


    public string ResultLocalPath { get; set; }


    public string ErrorMessage { get; set; }


    public int Status { get; set; }


    public string CreatedBy { get; set; }


    /// <summary>
    /// Audit timestamps are strings, so no date parsing happens in this type.
    /// </summary>
    public string CreatedOn { get; set; }


    public string UpdatedBy { get; set; }


    public string UpdatedOn { get; set; }


    public string ResultURL { get; set; }
}
