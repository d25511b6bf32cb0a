/*
 * Turns a request given as strings into a network call and returns the response serialised as JSON
 * text.
 */
using System;
using System.Runtime.InteropServices;

namespace Peldador.Loophole.NetFramework.Network {
    
    [ComVisible(true)]
    public class NetFrameworkAjax : IAjax {
        public string Run(string address, string method, string encoding, string parametersJson)
        {
            var network = new NetFrameworkNetwork();
            HttpMethod httpMethod;
            // The method name is matched without regard to case; if it names no HTTP method, no
            // request is made and an empty string is returned.
            if (method.TryToHttpMethod(out httpMethod))
            {
                System.Collections.Specialized.NameValueCollection parameters = null;
                // Without parameters a GET goes out with no query string and any other method with an
                // empty body.
                if(!parametersJson.IsJavascriptParameterNull()){
                    // Each top-level JSON property becomes one query or form pair.
                    parameters = parametersJson.ToNameValueCollection();
                }
                var response = network.Run(address, httpMethod, encoding, parameters);
                return response.ToJSONString();
            }
            return String.Empty;
        }
    }
}
