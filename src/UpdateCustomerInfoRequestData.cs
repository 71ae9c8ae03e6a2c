/*
 * Request body updating a customer's nickname and personal company name. The logo and head image
 * are given as keys rather than URLs.
 */
using UnityEngine;

public class UpdateCustomerInfoRequestData 
{
    public int CustomerID { get; set; }
    public string Nickname { get; set; }
    public string PersonalCompanyName { get; set; }
    public string PersonalCompanyLogoKey { get; set; }
    public string PersonalHeadImageKey { get; set; }
}
