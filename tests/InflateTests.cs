/*
 * Checks the Inflate decoder against System.IO.Compression's DeflateStream. Data the library
 * compressed must come back byte for byte, whether it is decoded in one CopyStream call, in 7-byte
 * ReadDecoded pieces, or after Skip. Drain must consume all of the input, and malformed streams
 * must throw InvalidOperationException. Fixed Random seeds give every run the same bytes.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using Xunit;

public class InflateTests
{
    private static byte[] Deflate(byte[] data, CompressionLevel level)
    {
        MemoryStream compressed = new MemoryStream();
        // leaveOpen is true so that compressed stays usable after the DeflateStream closes;
        // disposing the DeflateStream writes its last block first.
        using (DeflateStream deflate = new DeflateStream(compressed, level, true))
        {
            deflate.Write(data, 0, data.Length);
        }
        return compressed.ToArray();
    }

    private static byte[] CopyStream(byte[] compressed)
    {
        MemoryStream output = new MemoryStream();
        Inflate.CopyStream(new MemoryStream(compressed), output);
        return output.ToArray();
    }

    // Text with long repeats: runs of one letter (matches longer than their distance), repeated
    // lines, and a random block repeated 30000 bytes later (distances near 32 KiB).
    private static byte[] RepeatedText()
    {
        StringBuilder text = new StringBuilder();
        for (int i = 0; i < 200; i++)
        {
            // Row i holds i 'a' characters, so runs reach 199 bytes. Such a run is encoded as
            // matches whose length exceeds their distance.
            text.Append("Řádek ").Append(i % 17).Append(": ").Append('a', i % 300).AppendLine();
        }
        byte[] random = new byte[30000];
        new Random(1).NextBytes(random);
        byte[] lines = Encoding.UTF8.GetBytes(text.ToString());
        // The layout is lines, random block, then the same block again. Each byte of the second
        // copy sits exactly 30000 bytes after its twin, inside the 32 KiB window.
        byte[] data = new byte[lines.Length + 2 * random.Length];
        Array.Copy(lines, data, lines.Length);
        Array.Copy(random, 0, data, lines.Length, random.Length);
        Array.Copy(random, 0, data, lines.Length + random.Length, random.Length);
        return data;
    }

    [Fact]
    public void CopyStreamGivesBackWhatDeflateStreamCompressed()
    {
        byte[] text = RepeatedText();
        Assert.Equal(text, CopyStream(Deflate(text, CompressionLevel.Optimal)));

        // A short input whose second half repeats most of the first, so even a small stream holds
        // a match.
        byte[] few = Encoding.UTF8.GetBytes("Ulož do PDF, ulož do PDF");
        Assert.Equal(few, CopyStream(Deflate(few, CompressionLevel.Optimal)));

        // NoCompression emits stored blocks. A stored block holds at most 65535 bytes, so 150000
        // bytes need at least three of them.
        byte[] stored = new byte[150000];
        new Random(2).NextBytes(stored);
        Assert.Equal(stored, CopyStream(Deflate(stored, CompressionLevel.NoCompression)));
    }

    [Fact]
    public void ReadDecodedInSmallPiecesGivesTheSameBytes()
    {
        byte[] text = RepeatedText();
        Inflate.Inflater inflater = new Inflate.Inflater(new MemoryStream(Deflate(text, CompressionLevel.Optimal)));
        MemoryStream output = new MemoryStream();
        // Seven-byte pieces are shorter than most matches in RepeatedText, so a match is often cut
        // off by count and must resume on the next call.
        byte[] piece = new byte[7];
        int read;
        while ((read = inflater.ReadDecoded(piece, 0, piece.Length)) > 0)
        {
            output.Write(piece, 0, read);
        }
        Assert.Equal(text, output.ToArray());
    }

    [Fact]
    public void SkipAndDrain()
    {
        byte[] text = RepeatedText();
        MemoryStream compressed = new MemoryStream(Deflate(text, CompressionLevel.Optimal));
        Inflate.Inflater inflater = new Inflate.Inflater(compressed);
        byte[] piece = new byte[5];

        // Skip returns true after skipping all 1000 bytes, so the next five decoded bytes must be
        // text[1000] to text[1004].
        Assert.True(inflater.Skip(1000));
        Assert.Equal(5, inflater.ReadDecoded(piece, 0, 5));
        Assert.Equal(new ArraySegment<byte>(text, 1000, 5), piece);
        // Only text.Length - 1005 bytes remain, fewer than asked, so Skip is expected to return
        // false.
        Assert.False(inflater.Skip(text.Length));

        // A fresh stream over the same bytes, so Position starts at 0 and can show how far Drain
        // read.
        inflater = new Inflate.Inflater(compressed = new MemoryStream(compressed.ToArray()));
        inflater.Drain();
        Assert.Equal(compressed.Length, compressed.Position);
        Assert.Equal(0, inflater.ReadDecoded(piece, 0, 5));
    }

    /// <summary>
    /// Each stream must fail with the same exception type that ReadBits and ReadBytes throw at end
    /// of input. In a stored header, NLEN must be LEN's ones' complement, so LEN 5 needs FA FF. The
    /// second case gives 05 00 instead; the last gives the right complement but only one of the
    /// five bytes.
    /// </summary>
    [Theory]
    [InlineData(new byte[] { 0x07 })] // block type 3
    [InlineData(new byte[] { 0x01, 0x05, 0x00, 0x05, 0x00 })] // stored length 5 with complement 5
    [InlineData(new byte[] { 0x03, 0x02, 0x00 })] // fixed codes: length 3 at distance 1 before any output
    [InlineData(new byte[] { 0x03 })] // fixed codes cut short
    [InlineData(new byte[] { 0x01, 0x05, 0x00, 0xFA, 0xFF, 0x61 })] // stored block of 5 bytes with 1
    public void CorruptInputThrows(byte[] compressed)
    {
        Assert.Throws<InvalidOperationException>(() => CopyStream(compressed));
    }
}
