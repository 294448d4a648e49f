using QUAVADOR.DotNetUtils;
using Xunit;

namespace QUAVADOR.Tests
{
    public class CompressTests
    {
        [Fact]
        public void CompressString_RoundTrips()
        {
            string packed = CompressHelper.CompressString("hello hello hello");
            Assert.Equal("hello hello hello", CompressHelper.DeCompressString(packed));
        }
    }
}
