/*
 * Provides an extension that treats only a null reference as a missing script parameter.
 */
using System;

namespace Peldador.Loophole.NetFramework
{   
    public static class NetFrameworkExtensions
    {
        private const string NULL_STRING = "null";

        public static bool IsJavascriptParameterNull(this Object javascriptParameter)
        {
            return javascriptParameter == null;
        }
    }
}
