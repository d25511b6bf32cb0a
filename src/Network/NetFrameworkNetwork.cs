/*
 * Sends one HTTP request with WebClient and packs the body, status and headers into a
 * NetworkResponse. Only absolute http or https addresses are tried. GET puts the parameters in the
 * query string, and other methods send them as a form body. HTTP error statuses are caught, so
 * their body and headers still come back.
 */
using System;
using System.Linq;
using System.Net;
using System.Text;

namespace Peldador.Loophole.NetFramework.Network
{
    public class NetFrameworkNetwork : INetwork
    {
        private const int SUCCESS_ERROR_CODE = 200;
        private const int NO_NETWORK_ERROR_CODE = 0;

        public NetworkResponse Run(string address, HttpMethod method, string encodingRepresentation, System.Collections.Specialized.NameValueCollection parameters)
        {
            Uri addressUri;
            if (!Uri.TryCreate(address, UriKind.Absolute, out addressUri)
                || (addressUri.Scheme != Uri.UriSchemeHttp && addressUri.Scheme != Uri.UriSchemeHttps))
            {
                // A bad address gets the same status 0 as a network failure, with no text and no
                // headers.
                return new NetworkResponse(null, NO_NETWORK_ERROR_CODE);
            }
            // An unknown or null encoding name throws here, outside the try block, so that
            // exception reaches the caller.
            var encoding = Encoding.GetEncoding(encodingRepresentation);
            var client = new WebClient();
            client.Encoding = encoding;
            string responseText = null;
            // Every request that completes without an exception reports 200, whatever 2xx status
            // the server actually sent.
            var errorCode = SUCCESS_ERROR_CODE;
            WebHeaderCollection headers = null;
            try
            {
                if (method == HttpMethod.GET)
                {
                    // A GET has no body: its parameters, if any, go out escaped in the query string,
                    // after any query that the address already has.
                    var requestAddress = addressUri.GetLeftPart(UriPartial.Query);
                    if (parameters != null)
                    {
                        foreach (var key in parameters.AllKeys)
                        {
                            requestAddress += (requestAddress.Contains("?") ? "&" : "?") + Uri.EscapeDataString(key) + "=" + Uri.EscapeDataString(parameters[key]);
                        }
                    }
                    responseText = client.DownloadString(requestAddress);
                }
                else if (parameters != null)
                {
                    // UploadValues sends the pairs form-encoded and returns raw bytes, which are
                    // then decoded with the chosen encoding.
                    var response = client.UploadValues(addressUri, method.ToString(), parameters);
                    responseText = encoding.GetString(response);
                }
                else
                {
                    responseText = client.UploadString(addressUri, method.ToString(), String.Empty);
                }
                headers = client.ResponseHeaders;
            }
            catch (WebException exception)
            {
                // Only WebException is caught here; any other failure propagates to the caller.
                var errorResponse = (HttpWebResponse)exception.Response;
                if (exception.Response != null)
                {
                    errorCode = (int)errorResponse.StatusCode;
                    using (var responseStream = errorResponse.GetResponseStream())
                    {
                        // Error bodies are read as UTF-8, whatever encoding was asked for.
                        var reader = new System.IO.StreamReader(responseStream, Encoding.UTF8);
                        responseText = reader.ReadToEnd();
                    }
                    headers = errorResponse.Headers;
                }
                else
                {
                    // When there is no response at all, for example because the host can't be
                    // reached, the text and headers stay null and the status is 0.
                    errorCode = NO_NETWORK_ERROR_CODE;
                }
            }

            var headersDictionary = new System.Collections.Generic.Dictionary<string, string>();
            if (headers != null)
            {
                foreach (var key in headers.AllKeys)
                {
                    headersDictionary.Add(key, headers[key]);
                }
            }
            return new NetworkResponse(responseText, errorCode, headersDictionary.ToArray());
        }
    }
}
