using System;

namespace JEVisControlCenter.Classes
{
    public static class Server
    {
        /// <summary>
        /// True for an absolute http:// or https:// address, false for any other text.
        /// </summary>
        public static bool IsValidHttpAddress(string address)
        {
            return Uri.TryCreate(address, UriKind.Absolute, out var uri)
                && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
        }
    }
}
