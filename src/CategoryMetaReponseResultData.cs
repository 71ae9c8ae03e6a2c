/*
 * Metadata of one category-meta response: six lists grouped by CategoryID (brand series and names,
 * styles, materials, price ranges, extra attributes), plus flat brand ranking and company colour
 * lists.
 */
using System.Collections.Generic;

public class CategoryMetaReponseResultData
{
    public List<BrandSeriesData> BrandSeries { get; set; }


    public List<BrandNamesData> BrandNames { get; set; }


    public List<StylesData> Styles { get; set; }


    public List<MaterialsData> Materials { get; set; }


    public List<PriceRangsData> PriceRangs { get; set; }


    public List<ProductExtraDataData> ProductExtraData { get; set; }

    public List<BrandSequencesData> BrandSequences { get; set; }
      

    public List<CompanyColorsData> CompanyColors{get;set;}


}
