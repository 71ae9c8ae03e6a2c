/*
 * Groups DetailsData lines under one display category with totals; TotalAmount is decimal while
 * line prices are double.
 */
using System.Collections.Generic;

public class DisplayCategoriesData
{
    public bool IsFree { get; set; }


    public bool IsFromBuyCar { get; set; }


    public int ID { get; set; }


    public string Name { get; set; }


    public int TotalProductCount { get; set; }


    public decimal TotalAmount { get; set; }


    public List<DetailsData> Details { get; set; }
}
