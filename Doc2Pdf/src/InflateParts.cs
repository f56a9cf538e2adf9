using System;

internal sealed partial class Inflate
{
    public sealed partial class Inflater
    {
        /// <summary>
        /// Copies the pending match (matchLength bytes from matchDistance back) into the caller's
        /// buffer and into the window, as far as count allows; the rest waits for the next call.
        /// </summary>
        private void CopyMatch(byte[] buffer, ref int offset, ref int count)
        {
            while (this.matchLength > 0 && count > 0)
            {
                // ReadHistory only holds bytes that exist, so a match longer than its distance is
                // copied in pieces of at most distance bytes, each repeating what the last wrote.
                int chunk = Math.Min(Math.Min(this.matchLength, count), this.matchDistance);
                byte[] history = this.window.ReadHistory(this.matchDistance, chunk);
                Array.Copy(history, 0, buffer, offset, chunk);
                this.window.Write(history, 0, chunk);
                offset += chunk;
                count -= chunk;
                this.matchLength -= chunk;
            }
        }
    }

    private sealed partial class BitInput
    {
        /// <summary>
        /// Reads count bits (at most 16), least significant first, loading one byte at a time.
        /// </summary>
        internal int ReadBits(int count)
        {
            while (this.bufferEnd - this.bufferStart < count)
            {
                int value = this.stream.ReadByte();
                if (value < 0)
                {
                    throw new InvalidOperationException();
                }
                // Bits already read are dropped, so the unread ones start at place 0.
                this.bitBuffer >>= this.bufferStart;
                this.bufferEnd -= this.bufferStart;
                this.bufferStart = 0;
                this.bitBuffer |= (uint)value << this.bufferEnd;
                this.bufferEnd += 8;
            }
            int result = (int)((this.bitBuffer >> this.bufferStart) & ((1u << count) - 1));
            this.bufferStart += count;
            this.Position += count;
            return result;
        }

        /// <summary>
        /// Reads count whole bytes straight from the stream; stored blocks call it after
        /// DiscardBits, when no bits are left in the buffer.
        /// </summary>
        internal void ReadBytes(byte[] buffer, int offset, int count)
        {
            this.Position += (long)count * 8;
            while (count > 0)
            {
                int read = this.stream.Read(buffer, offset, count);
                if (read <= 0)
                {
                    throw new InvalidOperationException();
                }
                offset += read;
                count -= read;
            }
        }
    }

    private sealed partial class OutputWindow
    {
        internal void WriteByte(byte value)
        {
            this.totalWritten++;
            this.buffer[this.position++] = value;
            if (this.position == this.windowSize)
            {
                this.position = 0;
            }
        }
    }

    private sealed class HuffmanNode
    {
        internal bool isLeaf;
        internal int symbol;
        internal HuffmanNode zero;
        internal HuffmanNode one;
    }

    private sealed class HuffmanTable
    {
        internal HuffmanNode literals;
        internal HuffmanNode distances;
    }

    private struct CodeLengthEntry
    {
        internal int length;
        internal int code;
    }

    private static class DeflateTables
    {
        internal static readonly int[] CodeLengthOrder = { 16, 17, 18, 0, 8, 7, 9, 6, 10, 5, 11, 4, 12, 3, 13, 2, 14, 1, 15 };

        internal static readonly int[] DistanceBase =
        {
            1, 2, 3, 4, 5, 7, 9, 13, 17, 25, 33, 49, 65, 97, 129, 193, 257, 385, 513, 769,
            1025, 1537, 2049, 3073, 4097, 6145, 8193, 12289, 16385, 24577
        };

        internal static readonly int[] DistanceExtraBits =
        {
            0, 0, 0, 0, 1, 1, 2, 2, 3, 3, 4, 4, 5, 5, 6, 6, 7, 7, 8, 8,
            9, 9, 10, 10, 11, 11, 12, 12, 13, 13
        };

        internal static readonly HuffmanTable FixedCodes = FixedTable();

        /// <summary>
        /// Base length and extra bits of length symbols 257 to 285 (RFC 1951, 3.2.5): 257-264 have
        /// no extra bits, then every four symbols add one, and 285 is 258 on its own.
        /// </summary>
        internal static void GetLengthBase(int symbol, out int baseLength, out int extraBits)
        {
            if (symbol < 265)
            {
                baseLength = symbol - 254;
                extraBits = 0;
            }
            else if (symbol == 285)
            {
                baseLength = 258;
                extraBits = 0;
            }
            else
            {
                extraBits = (symbol - 261) / 4;
                baseLength = ((((symbol - 265) & 3) + 4) << extraBits) + 3;
            }
        }

        /// <summary>
        /// Gives the entries their canonical codes in place (RFC 1951, 3.2.2).
        /// </summary>
        internal static void AssignCodes(CodeLengthEntry[] entries)
        {
            int[] lengthCount = new int[16];
            foreach (CodeLengthEntry entry in entries)
            {
                lengthCount[entry.length]++;
            }
            lengthCount[0] = 0;
            int[] nextCode = new int[16];
            int code = 0;
            for (int bits = 1; bits < 16; bits++)
            {
                code = (code + lengthCount[bits - 1]) << 1;
                nextCode[bits] = code;
            }
            for (int i = 0; i < entries.Length; i++)
            {
                if (entries[i].length != 0)
                {
                    entries[i].code = nextCode[entries[i].length]++;
                }
            }
        }

        internal static CodeLengthEntry[] CreateEntries(int[] lengths)
        {
            CodeLengthEntry[] entries = new CodeLengthEntry[lengths.Length];
            for (int i = 0; i < lengths.Length; i++)
            {
                entries[i].length = lengths[i];
            }
            AssignCodes(entries);
            return entries;
        }

        internal static HuffmanTable CreateTable(CodeLengthEntry[] literalLengths, CodeLengthEntry[] distances)
        {
            HuffmanTable table = new HuffmanTable();
            table.literals = BuildTree(literalLengths);
            table.distances = BuildTree(distances);
            return table;
        }

        /// <summary>
        /// Builds the tree of the entries' codes, each walked from its most significant bit; the
        /// leaf's symbol is the entry's index, and entries of length 0 have no code.
        /// </summary>
        internal static HuffmanNode BuildTree(CodeLengthEntry[] entries)
        {
            HuffmanNode root = new HuffmanNode();
            for (int symbol = 0; symbol < entries.Length; symbol++)
            {
                HuffmanNode node = root;
                for (int bit = entries[symbol].length - 1; bit >= 0; bit--)
                {
                    if (((entries[symbol].code >> bit) & 1) > 0)
                    {
                        node = node.one ?? (node.one = new HuffmanNode());
                    }
                    else
                    {
                        node = node.zero ?? (node.zero = new HuffmanNode());
                    }
                }
                if (node != root)
                {
                    node.isLeaf = true;
                    node.symbol = symbol;
                }
            }
            return root;
        }

        /// <summary>
        /// The fixed codes: literals 0-143 have 8 bits, 144-255 9, 256-279 7, 280-287 8, and all
        /// 32 distance codes 5 bits.
        /// </summary>
        private static HuffmanTable FixedTable()
        {
            int[] literals = new int[288];
            for (int i = 0; i < literals.Length; i++)
            {
                literals[i] = (i < 144) ? 8 : (i < 256) ? 9 : (i < 280) ? 7 : 8;
            }
            int[] distances = new int[32];
            for (int i = 0; i < distances.Length; i++)
            {
                distances[i] = 5;
            }
            return CreateTable(CreateEntries(literals), CreateEntries(distances));
        }
    }
}
