using System;
using System.Runtime.InteropServices;
using Peldador.Loophole.NetFramework;

namespace Peldador.Loophole.NetFramework.Network {
    
    [ComVisible(true)]
    public class NetFrameworkAjax : IAjax {
        public string Run(string address, string method, string encoding, string parametersJson)
        {
            var network = new NetFrameworkNetwork();
            var http = HttpMethod.POST;
            // Matching is case-insensitive. An unknown method returns an empty string and sends
            // nothing.
            if (method.TryToHttpMethod(out http))
            {
                var parameters = (System.Collections.Specialized.NameValueCollection)null;
                // Without parameters a GET goes out with no query string and any other method with an
                // empty body.
                if(!parametersJson.IsJavascriptParameterNull()){
                    parameters = parametersJson.ToNameValueCollection();
                }
                var response = network.Run(address, http, encoding, parameters);
                return response.ToJSONString();
            }
            return String.Empty;
        }
    }
}
