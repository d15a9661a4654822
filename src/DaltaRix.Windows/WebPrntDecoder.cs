/*
 * Turns an XML fragment of printer markup into ESC/POS-style command bytes. Decode starts with a
 * printer reset and passes each top-level element to Append, which maps known names to commands
 * and skips the rest. Text elements go through AppendText. The static constructor registers
 * code-page encodings so code page 858 resolves.
 */
using System.Text;
using System.Xml.Linq;

namespace DaltaRix.Windows;

public static class WebPrntDecoder
{
    private const byte Esc = 0x1B;
    private const byte Gs = 0x1D;

    static WebPrntDecoder()
    {
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
    }

    public static byte[] Decode(string fragment)
    {
        var output = new List<byte> { Esc, 0x40 };
        // Wrapping lets several sibling elements parse as one document. Only direct children are
        // visited.
        var document = XDocument.Parse("<root>" + fragment + "</root>", LoadOptions.PreserveWhitespace);
        foreach (var element in document.Root!.Elements())
        {
            Append(output, element);
        }

        return output.ToArray();
    }

    public static byte[] DrawerPulse()
    {
        return [Esc, 0x40, Esc, 0x70, 0x00, 0x32, 0xFA];
    }

    private static void Append(List<byte> output, XElement element)
    {
        switch (element.Name.LocalName.ToLowerInvariant())
        {
            case "initialization":
                output.AddRange([Esc, 0x40]);
                break;
            case "alignment":
                var position = ((string?)element.Attribute("position") ?? "left").ToLowerInvariant();
                // A missing or unknown position maps to 0.
                output.AddRange([Esc, 0x61, position == "center" ? (byte)1 : position == "right" ? (byte)2 : (byte)0]);
                break;
            case "text":
                AppendText(output, element);
                break;
            case "cutpaper":
                output.AddRange([Gs, 0x56, 0x41, 0x03]);
                break;
            case "peripheral":
                // Skip(2) drops the leading reset so the pulse doesn't reset the printer mid-job.
                output.AddRange(DrawerPulse().Skip(2));
                break;
        }
    }

    private static void AppendText(List<byte> output, XElement element)
    {
        var emphasis = ParseBool((string?)element.Attribute("emphasis"));
        // A missing or non-numeric value becomes 1, and clamping keeps it within 1 to 8.
        var width = Math.Clamp(ParseInt((string?)element.Attribute("width"), 1), 1, 8);
        var height = Math.Clamp(ParseInt((string?)element.Attribute("height"), 1), 1, 8);
        output.AddRange([Esc, 0x45, (byte)(emphasis ? 1 : 0)]);
        // Width goes in the high nibble and height in the low, each minus one, so width 2 and
        // height 3 give 0x12.
        output.AddRange([Gs, 0x21, (byte)(((width - 1) << 4) | (height - 1))]);
        output.AddRange(Encoding.GetEncoding(858, EncoderFallback.ReplacementFallback, DecoderFallback.ReplacementFallback).GetBytes(element.Value));
        // Clears emphasis and size so they don't carry into later elements.
        output.AddRange([Esc, 0x45, 0x00, Gs, 0x21, 0x00]);
    }

    private static bool ParseBool(string? value)
    {
        // Only a case-insensitive "true" counts, and null is false.
        return value?.Equals("true", StringComparison.OrdinalIgnoreCase) == true;
    }

    private static int ParseInt(string? value, int fallback)
    {
        return int.TryParse(value, out var parsed) ? parsed : fallback;
    }
}
