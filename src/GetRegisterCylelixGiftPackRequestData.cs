/*
 * Request that carries only the customer ID for the register gift pack.
 */
using UnityEngine;

public class GetRegisterCylelixGiftPackRequestData { 

        public int CustomerID { get; set; }

}
