/*
 * Decodes Base64 text into a string, reading the bytes as UTF-16 little-endian through
 * Encoding.Unicode; invalid Base64 throws FormatException.
 */
using System;
internal class TextCodec {
  internal static string DecodeBase64 (string base64EncodedData) {
    var base64EncodedBytes = System.Convert.FromBase64String (base64EncodedData);
    return System.Text.Encoding.Unicode.GetString (base64EncodedBytes, 0, base64EncodedBytes.Length);
  }
}
