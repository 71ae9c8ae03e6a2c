namespace Appvisor.Customer
{
    /// <summary>
    /// The signed-in customer as requests name it.
    /// </summary>
    public static class CustomerUtils
    {
        /// <summary>
        /// ID of the signed-in customer (0 when nobody is signed in).
        /// </summary>
        public static int CurrentCustomerRequestID
        {
            get { return ZFTools.GetCustomerID(); }
        }
    }
}
