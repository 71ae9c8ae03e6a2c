/*
 * One attribute config: its ID, a description and its list of value strings.
 */
using System.Collections.Generic;

public class ProductExtraDatasData
{
    public int ConfID { get; set; }


    public string Description { get; set; }


    public List<string> Values { get; set; }
}
