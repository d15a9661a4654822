/*
 * Checks WebPrntDecoder output byte for byte; both full expected Decode results begin with the ESC
 * @ reset the decoder emits before any element's bytes.
 */
using Xunit;

namespace DaltaRix.Windows.Tests;

public class WebPrntDecoderTests
{
    [Fact]
    public void DrawerPulseResetsThenPulsesPinTwo()
    {
        Assert.Equal([0x1B, 0x40, 0x1B, 0x70, 0x00, 0x32, 0xFA], WebPrntDecoder.DrawerPulse());
    }

    [Fact]
    public void DecodeTurnsEachKnownElementIntoEscPosAndSkipsUnknownOnes()
    {
        var bytes = WebPrntDecoder.Decode("<initialization/><alignment position=\"center\"/><text emphasis=\"true\" width=\"2\" height=\"2\">A</text><unknown/><cutpaper/><peripheral/>");

        // Size 2x2 packs as GS ! 0x11, and emphasis and size are reset after the text; unknown/
        // emits nothing.
        Assert.Equal([0x1B, 0x40, 0x1B, 0x40, 0x1B, 0x61, 0x01, 0x1B, 0x45, 0x01, 0x1D, 0x21, 0x11, 0x41, 0x1B, 0x45, 0x00, 0x1D, 0x21, 0x00, 0x1D, 0x56, 0x41, 0x03, 0x1B, 0x70, 0x00, 0x32, 0xFA], bytes);
    }

    [Theory]
    [InlineData("<alignment position=\"center\"/>", 1)]
    [InlineData("<alignment position=\"Right\"/>", 2)]
    [InlineData("<alignment position=\"left\"/>", 0)]
    [InlineData("<alignment/>", 0)]
    public void AlignmentMapsPositionToEscA(string fragment, byte expected)
    {
        // Position matches regardless of case; a missing position acts like left.
        Assert.Equal([0x1B, 0x40, 0x1B, 0x61, expected], WebPrntDecoder.Decode(fragment));
    }

    [Theory]
    [InlineData("width=\"0\" height=\"9\"", 0x07)]
    [InlineData("width=\"9\" height=\"x\"", 0x70)]
    public void TextSizeIsClampedAndFallsBackToOne(string attributes, byte expected)
    {
        // Index 7 is the GS ! byte after the reset and ESC E: width 0 clamps to 1 and height 9 to
        // 8, giving 0x07.
        Assert.Equal(expected, WebPrntDecoder.Decode($"<text {attributes}>A</text>")[7]);
    }

    [Fact]
    public void TextIsEncodedInCodePage858WithQuestionMarkForMissingCharacters()
    {
        // Bytes 8 to 10 are the text itself, one byte per character; the snowman becomes '?'.
        Assert.Equal([0x82, 0xD5, 0x3F], WebPrntDecoder.Decode("<text>é€☃</text>")[8..11]);
    }
}
