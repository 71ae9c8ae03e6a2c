/*
 * Material name strings grouped under a single category ID.
 */
using System.Collections.Generic;

public class MaterialsData
{
    public int CategoryID { get; set; }


    public List<string> Names { get; set; }
}
