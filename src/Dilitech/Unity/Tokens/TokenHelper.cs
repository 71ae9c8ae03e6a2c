namespace Dilitech.Unity.Tokens
{
    /// <summary>
    /// Holds the access token sent with the cloud requests.
    /// </summary>
    public class TokenHelper
    {
        public static TokenHelper Instance { get; } = new TokenHelper();

        public string Token { get; private set; }

        public void SetToken(string token)
        {
            Token = token;
        }
    }
}
