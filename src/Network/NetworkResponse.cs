/*
 * Holds the outcome of one request: the body text, an optional status code and the headers. All of
 * them are fixed at construction and can only be read through getters.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace Peldador.Loophole.NetFramework.Network
{
    public class NetworkResponse
    {
        private Dictionary<String, String> _mHeaders;

        private String _mResponseText;

        private System.Nullable<int> _mErrorCode;
        
        public String Text
        {
            get
            {
                return _mResponseText;
            }
        }

        public System.Nullable<int> ErrorCode
        {
            get
            {
                return _mErrorCode;
            }
        }

        public NetworkResponse(String responseText, System.Nullable<int> errorCode, params KeyValuePair<string, string>[] headers)
        {
            _mResponseText = responseText;
            _mHeaders = new Dictionary<string, string>();
            // Headers are copied into the response's own dictionary, so a repeated key makes the
            // constructor throw.
            foreach (var header in headers)
            {
                _mHeaders.Add(header.Key, header.Value);
            }
            _mErrorCode = errorCode;
        }

        /// <summary>
        /// Leaves ErrorCode null, so the JSON form of this response has no errorCode property.
        /// </summary>
        public NetworkResponse(String responseText, params KeyValuePair<string, string>[] headers) : this(responseText, null, headers){}

        public KeyValuePair<string, string>[] GetHeadersKeysAndValues()
        {
            // Each call returns a new array, so changing that array leaves the response unchanged.
            return _mHeaders.ToArray();
        }
        
    }
}
