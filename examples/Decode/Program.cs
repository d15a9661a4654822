/*
 * Writes a drawer pulse, or decoded stdin markup, as raw bytes to stdout.
 */
using DaltaRix.Windows;

var bytes = args.Contains("--drawer") ? WebPrntDecoder.DrawerPulse() : WebPrntDecoder.Decode(Console.In.ReadToEnd());
using var output = Console.OpenStandardOutput();
output.Write(bytes);
