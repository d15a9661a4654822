using Xunit;

namespace DaltaRix.Windows.Tests;

public class WebPrntDecoderTests
{
    [Fact]
    public void DrawerPulseResetsThenPulsesPinTwo()
    {
        Assert.Equal([0x1B, 0x40, 0x1B, 0x70, 0x00, 0x32, 0xFA], WebPrntDecoder.DrawerPulse());
    }
}
