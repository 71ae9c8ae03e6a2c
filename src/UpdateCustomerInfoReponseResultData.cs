/*
 * Response for updating customer info. It adds no members to defaultData.
 */
using UnityEngine;

public class UpdateCustomerInfoReponseResultData : defaultData
{

}
