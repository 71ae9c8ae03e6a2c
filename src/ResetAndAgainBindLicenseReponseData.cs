/*
 * Response for resetting and rebinding a license. It adds no members to defaultData.
 */
using UnityEngine;

public class ResetAndAgainBindLicenseReponseData : defaultData
{

}
