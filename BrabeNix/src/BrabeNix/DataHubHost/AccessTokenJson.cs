/*
 * Serialized by Newtonsoft, which keeps the property name, so the token appears under the key
 * accessToken.
 */
namespace BrabeNix.DataHubHost
{
    class AccessTokenJson
    {
        public string accessToken { get; set; }
    }
}
