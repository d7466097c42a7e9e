/*
 * Uses the config loaded from xcam.config beside the test binary, so it passes only when that file
 * sets start-period 2, end-period 9 and numeric-format F2.
 */
using Common;
using Xunit;

namespace CommonControl.Tests
{
    public class XcamConfigTests
    {
        [Fact]
        public void ReadsSettingsFromConfigBesideProgram()
        {
            var config = XcamConfig.Instance;

            Assert.Equal((2, 9), config.PeriodRange);
            Assert.Equal("F2", config.GetString("numeric-format", "G6"));
            Assert.Equal("fallback", config.GetString("missing", "fallback"));
        }
    }
}
