/*
 * Converts between the string forms used on the script side and the network types. Method names
 * become HttpMethod values, a JSON object becomes name-value pairs, and a NetworkResponse becomes
 * JSON object text.
 */
using System;
using System.Collections.Specialized;
using Newtonsoft.Json.Linq;

namespace Peldador.Loophole.NetFramework.Network
{
    public static class NetworkExtensions
    {
        private const string TEXT_JSON_PROPERTY = "text";
        private const string HEADERS_JSON_PROPERTY = "headers";
        private const string HTTP_ERROR_CODE_JSON_PROPERTY = "errorCode";

        public static bool TryToHttpMethod(this String sentMethod, out HttpMethod httpMethod)
        {
            // Case is ignored, and as with any Enum.TryParse call, a numeric string also parses.
            return Enum.TryParse(sentMethod, true, out httpMethod);
        }

        public static NameValueCollection ToNameValueCollection(this String json)
        {
            // Any input other than a JSON object, such as an array, makes Parse throw.
            var jsonObject = JObject.Parse(json);
            var jsonCollection = new NameValueCollection();
            foreach (var token in jsonObject.Children())
            {
                if (token is JProperty)
                {
                    var property = (JProperty)token;
                    // Value.ToString gives the bare text of a string but the JSON text of other
                    // tokens, so {"a":"x","o":{"k":1}} yields a = x and o = the nested object as
                    // JSON.
                    jsonCollection.Add(property.Name, property.Value.ToString());
                }
            }
            return jsonCollection;
        }

        public static string ToJSONString(this NetworkResponse response)
        {
            var root = new JObject();
            var textProperty = new JProperty(TEXT_JSON_PROPERTY, response.Text);
            var headers = new JObject();

            var headersKeysAndValues = response.GetHeadersKeysAndValues();
            foreach (var keyValue in headersKeysAndValues)
            {
                var property = new JProperty(keyValue.Key, keyValue.Value);
                headers.Add(property);
            }
            var headersProperty = new JProperty(HEADERS_JSON_PROPERTY, headers);
            // errorCode is written only when the response carries one, and it comes before text
            // and headers; a null text becomes JSON null.
            if (response.ErrorCode != null)
            {
                var errorCodeProperty = new JProperty(HTTP_ERROR_CODE_JSON_PROPERTY, response.ErrorCode.Value);
                root.Add(errorCodeProperty);
            }
            root.Add(textProperty);
            root.Add(headersProperty);

            return root.ToString();
        }
    }
}
