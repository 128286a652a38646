using JEVisControlCenter.Classes;
using Xunit;

namespace JEVisControlCenter.Tests
{
    public class ServerTests
    {
        /// <summary>
        /// The https case adds a path; ftp is a valid absolute URI that is refused only for its
        /// scheme.
        /// </summary>
        [Theory]
        [InlineData("http://server.local:8000", true)]
        [InlineData("https://server.local/api", true)]
        [InlineData("", false)]
        [InlineData("server.local:8000", false)]
        [InlineData("ftp://server.local", false)]
        public void IsValidHttpAddressAcceptsOnlyAbsoluteHttpAddresses(string address, bool valid)
        {
            Assert.Equal(valid, Server.IsValidHttpAddress(address));
        }
    }
}
