/*
 * Decompresses a DEFLATE bit stream and copies the decoded bytes to another stream. CopyStream
 * wraps the source in an Inflater and pulls 4096-byte chunks until ReadDecoded returns zero.
 * Inflater keeps state across calls: it reads a block header when no block is active, decodes
 * stored, fixed-Huffman or dynamic-Huffman data into the caller's buffer, and then moves on to the
 * next block. BitInput supplies bits and a byte position. OutputWindow keeps a circular copy of
 * recent output so that back-references can reach earlier bytes.
 */
using System;
using System.IO;

internal sealed partial class Inflate
{
    public static void CopyStream(Stream source, Stream destination)
    {
        // Each chunk is written out as soon as it is decoded, so the full output never sits in
        // memory at once.
        byte[] buffer = new byte[4096];
        Inflater inflater = new Inflater(source);
        int count;
        while ((count = inflater.ReadDecoded(buffer, 0, buffer.Length)) > 0)
        {
            destination.Write(buffer, 0, count);
        }
    }

    public sealed partial class Inflater
    {
        /// <summary>
        /// Shared bit reader; headers, Huffman codes and stored bytes are all taken from it in
        /// stream order.
        /// </summary>
        private BitInput input;
        private HuffmanTable table;
        /// <summary>
        /// Set once the header of the block marked final has been read; after that, ReadBlockHeader
        /// reports that no further blocks exist.
        /// </summary>
        private bool finalBlock;
        private int storedRemaining;
        /// <summary>
        /// Input positions recorded before and after each header, and again after each decode step.
        /// </summary>
        private long blockStart;
        private long blockEnd;
        private bool finished;
        /// <summary>
        /// Length of a back-reference that is still pending; a nonzero value is handed to CopyMatch
        /// before any new symbol is decoded.
        /// </summary>
        private int matchLength;
        /// <summary>
        /// For stored blocks this is set to true at the header, which keeps DecodeBlock off its
        /// Huffman path.
        /// </summary>
        private bool endOfBlock;
        /// <summary>
        /// Holds recent output so that distances can refer back into bytes already returned by
        /// earlier calls.
        /// </summary>
        private OutputWindow window = new OutputWindow(32769);
        /// <summary>
        /// A value of -1 means no block header is active; ReadDecoded reads a new header when it
        /// sees a negative value.
        /// </summary>
        private int blockType = -1;
        private int matchDistance = -1;

        public Inflater(Stream stream)
        {
            input = new BitInput(stream);
        }

        public int ReadDecoded(byte[] buffer, int offset, int count)
        {
            if (buffer == null)
            {
                throw new ArgumentNullException();
            }
            // Once the final block has been consumed, every later call returns 0 without reading
            // any input.
            if (count == 0 || finished)
            {
                return 0;
            }
            int total = 0;
            while (total < count)
            {
                // Reads a header only when the previous block is finished; a false return from
                // ReadBlockHeader marks the whole stream as done.
                while (blockType < 0 && !finished)
                {
                    finished = !this.ReadBlockHeader();
                }
                if (finished)
                {
                    break;
                }
                int read = this.DecodeBlock(buffer, offset + total, count - total);
                // A block that yields nothing has reached its end, so the type is reset and the
                // loop reads the next header. For example, a stored block with storedRemaining at
                // 0 returns 0 here.
                if (read <= 0)
                {
                    blockType = -1;
                    continue;
                }
                total += read;
            }
            return total;
        }

        private bool ReadBlockHeader()
        {
            // Once the final block's header has been read, no header may follow, and the caller
            // sets finished.
            if (this.finalBlock)
            {
                return false;
            }
            this.blockStart = this.input.Position;
            // The header has one final-flag bit, then two type bits: 0 is stored, 1 is fixed
            // Huffman, 2 is dynamic Huffman, and 3 is rejected.
            this.finalBlock = (this.input.ReadBits(1) > 0);
            this.blockType = this.input.ReadBits(2);
            if (this.blockType != 0)
            {
                if (this.blockType != 1)
                {
                    if (this.blockType != 2)
                    {
                        throw new InvalidOperationException();
                    }
                    CodeLengthEntry[] literalLengths;
                    CodeLengthEntry[] distances;
                    this.ReadDynamicTables(this.input, out literalLengths, out distances);
                    this.storedRemaining = 0;
                    this.table = DeflateTables.CreateTable(literalLengths, distances);
                    this.endOfBlock = false;
                }
                else
                {
                    this.storedRemaining = 0;
                    this.table = DeflateTables.FixedCodes;
                    this.endOfBlock = false;
                }
            }
            else
            {
                // Stored block lengths begin on a byte boundary, so the leftover bits of the
                // current byte are dropped first.
                this.input.DiscardBits();
                int length = this.input.ReadBits(16);
                int complement = this.input.ReadBits(16);
                // The complement must be the length's one's complement; otherwise the header is
                // corrupt.
                if ((length ^ 0xFFFF) != complement)
                {
                    throw new InvalidOperationException();
                }
                this.storedRemaining = length;
                this.table = null;
                this.endOfBlock = true;
            }
            this.blockEnd = this.input.Position;
            return true;
        }

        /// <summary>
        /// Decodes as much of the current block as fits in count. It returns the number of bytes
        /// placed in the buffer, and 0 means the block is exhausted.
        /// </summary>
        private int DecodeBlock(byte[] buffer, int offset, int count)
        {
            int start = offset;
            if (this.blockType == 0)
            {
                if (this.storedRemaining > 0)
                {
                    // A stored block may be longer than the free space in the buffer, so it is
                    // copied in pieces. For example, with 70000 bytes left and count 4096, 4096
                    // bytes are copied and 65904 remain.
                    int chunk = Math.Min(count, this.storedRemaining);
                    this.input.ReadBytes(buffer, offset, chunk);
                    count -= chunk;
                    // Stored bytes go into the window as well, so that later Huffman blocks can
                    // refer back into them.
                    this.window.Write(buffer, offset, chunk);
                    offset += chunk;
                    this.storedRemaining -= chunk;
                }
            }
            else if (!this.endOfBlock)
            {
                if (this.matchLength > 0)
                {
                    this.CopyMatch(buffer, ref offset, ref count);
                }
                while (count > 0)
                {
                    int symbol = DecodeSymbol(this.input, this.table.literals);
                    // Symbol 256 ends the block; endOfBlock stays set, so the next call returns 0
                    // and the next header is read.
                    this.endOfBlock = (symbol == 256);
                    if (this.endOfBlock)
                    {
                        break;
                    }
                    if (symbol < 256)
                    {
                        buffer[offset++] = (byte)symbol;
                        this.window.WriteByte((byte)symbol);
                        count--;
                    }
                    else if (symbol <= 285)
                    {
                        int length = ReadLength(this.input, symbol);
                        int distance = ReadDistance(this.input, this.table.distances);
                        // A distance may not reach back past the first byte ever produced. For
                        // example, after 10 output bytes, a distance of 11 is rejected.
                        if (distance > this.window.totalWritten)
                        {
                            throw new InvalidOperationException();
                        }
                        this.matchDistance = distance;
                        this.matchLength = length;
                        this.CopyMatch(buffer, ref offset, ref count);
                    }
                    else
                    {
                        // Literal/length symbols 286 and 287 are not defined.
                        throw new InvalidOperationException();
                    }
                }
            }
            this.blockEnd = this.input.Position;
            return offset - start;
        }

        public bool Skip(int count)
        {
            byte[] buffer = new byte[1024];
            while (count > 0)
            {
                int read = this.ReadDecoded(buffer, 0, Math.Min(buffer.Length, count));
                if (read <= 0)
                {
                    break;
                }
                count -= read;
            }
            return count <= 0;
        }

        public void Drain()
        {
            byte[] buffer = new byte[1024];
            while (this.ReadDecoded(buffer, 0, buffer.Length) > 0)
            {
            }
        }

        /// <summary>
        /// Walks the Huffman tree one bit at a time: a 1 bit takes the one branch and a 0 bit takes
        /// the zero branch, until a leaf is reached. A null branch means the bits match no code,
        /// and the stream is rejected.
        /// </summary>
        private static int DecodeSymbol(BitInput input, HuffmanNode node)
        {
            while (node != null && !node.isLeaf)
            {
                node = (input.ReadBits(1) > 0) ? node.one : node.zero;
            }
            if (node == null)
            {
                throw new InvalidOperationException();
            }
            return node.symbol;
        }

        /// <summary>
        /// The final length is a base for the symbol plus an unsigned value read from the number of
        /// extra bits that GetLengthBase reports. With zero extra bits, the base is used alone.
        /// </summary>
        private static int ReadLength(BitInput input, int symbol)
        {
            int baseLength;
            int extraBits;
            DeflateTables.GetLengthBase(symbol, out baseLength, out extraBits);
            if (extraBits <= 0)
            {
                return baseLength;
            }
            return baseLength + input.ReadBits(extraBits);
        }

        private static int ReadDistance(BitInput input, HuffmanNode node)
        {
            int symbol = DecodeSymbol(input, node);
            // Distance symbols 30 and 31 have no base or extra-bit entry, so they are rejected
            // before the table lookup.
            if (symbol > 29)
            {
                throw new InvalidOperationException();
            }
            int distance = DeflateTables.DistanceBase[symbol];
            int extraBits;
            if ((extraBits = DeflateTables.DistanceExtraBits[symbol]) > 0)
            {
                distance += input.ReadBits(extraBits);
            }
            return distance;
        }

        /// <summary>
        /// Reads the dynamic block header and builds the code lengths for both alphabets. The three
        /// counts are stored as 5, 5 and 4 bits with offsets added; for example, a stored value of
        /// 29 gives 286 literal/length codes.
        /// </summary>
        private void ReadDynamicTables(BitInput input, out CodeLengthEntry[] literalLengths, out CodeLengthEntry[] distances)
        {
            int literalCount = input.ReadBits(5) + 257;
            int distanceCount = input.ReadBits(5) + 1;
            int codeLengthCount = input.ReadBits(4) + 4;
            if (literalCount > 286)
            {
                throw new InvalidOperationException();
            }
            // The code-length code lengths arrive in the permuted order of CodeLengthOrder, and
            // any of the 19 entries not sent stay at 0.
            int[] codeLengthLengths = new int[19];
            for (int i = 0; i < codeLengthCount; i++)
            {
                codeLengthLengths[DeflateTables.CodeLengthOrder[i]] = input.ReadBits(3);
            }
            CodeLengthEntry[] codeLengthEntries = DeflateTables.CreateEntries(codeLengthLengths);
            HuffmanNode codeLengthTree = DeflateTables.BuildTree(codeLengthEntries);
            // Both alphabets are read as one run of lengths, so a repeat code may cross from the
            // literal lengths into the distance lengths. The run is split afterwards.
            int[] lengths = ReadCodeLengths(input, codeLengthTree, literalCount + distanceCount);
            literalLengths = new CodeLengthEntry[literalCount];
            for (int index = 0; index < literalCount; index++)
            {
                literalLengths[index].length = lengths[index];
            }
            DeflateTables.AssignCodes(literalLengths);
            distances = new CodeLengthEntry[distanceCount];
            for (int j = 0; j < distanceCount; j++)
            {
                distances[j].length = lengths[j + literalCount];
            }
            DeflateTables.AssignCodes(distances);
        }

        /// <summary>
        /// Expands the run-length-coded list into count plain lengths. Symbols 0 to 15 are literal
        /// lengths, and 16, 17 and 18 are repeat codes.
        /// </summary>
        private static int[] ReadCodeLengths(BitInput input, HuffmanNode node, int count)
        {
            int[] lengths = new int[count];
            for (int i = 0; i < count; i++)
            {
                int symbol = DecodeSymbol(input, node);
                if (symbol < 16)
                {
                    lengths[i] = symbol;
                }
                else if (symbol == 16)
                {
                    // Symbol 16 repeats the previous length 3 to 6 times. For example, extra bits
                    // of 2 give 5 copies, and i moves ahead by 4 here plus 1 in the loop.
                    int repeat = input.ReadBits(2) + 3;
                    // A repeat that would run past the declared count is treated as a corrupt
                    // header.
                    if (repeat + i > lengths.Length)
                    {
                        throw new InvalidOperationException();
                    }
                    for (int j = 0; j < repeat; j++)
                    {
                        lengths[i + j] = lengths[i - 1];
                    }
                    i += repeat - 1;
                }
                else if (symbol == 17)
                {
                    // Codes 17 (3 to 10) and 18 (11 to 138) emit zero lengths; nothing is written
                    // because the new lengths already holds zeros, only the index advances.
                    int zeros = input.ReadBits(3) + 3;
                    if (zeros + i > lengths.Length)
                    {
                        throw new InvalidOperationException();
                    }
                    i += zeros - 1;
                }
                else
                {
                    if (symbol != 18)
                    {
                        throw new InvalidOperationException();
                    }
                    // Symbol 18 uses 7 extra bits, so a value of 127 gives 138 zero lengths.
                    int zeros = input.ReadBits(7) + 11;
                    if (zeros + i > lengths.Length)
                    {
                        throw new InvalidOperationException();
                    }
                    i += zeros - 1;
                }
            }
            return lengths;
        }
    }

    private sealed partial class BitInput
    {
        private uint bitBuffer;
        private int bufferStart;
        private int bufferEnd;
        private Stream stream;
        internal long Position;

        internal BitInput(Stream stream)
        {
            this.stream = stream;
        }

        /// <summary>
        /// Drops all buffered bits so that the next read starts on a fresh byte. The span between
        /// bufferStart and bufferEnd is added to Position before both are reset to 0.
        /// </summary>
        internal void DiscardBits()
        {
            if (this.bufferEnd != this.bufferStart)
            {
                this.Position += this.bufferEnd - this.bufferStart;
            }
            this.bufferEnd = (this.bufferStart = 0);
            this.bitBuffer = 0u;
        }
    }

    private sealed partial class OutputWindow
    {
        /// <summary>
        /// Circular buffer: position is the next write index and wraps to 0 at windowSize.
        /// </summary>
        private byte[] buffer;
        private int position;
        internal int windowSize;
        /// <summary>
        /// Counts every byte ever written, including bytes already overwritten. DecodeBlock checks
        /// distances against this count.
        /// </summary>
        internal long totalWritten;

        internal OutputWindow(int size)
        {
            this.windowSize = size;
            this.buffer = new byte[size];
        }

        internal void Write(byte[] data, int offset, int count)
        {
            this.totalWritten += count;
            // A write at least as long as the window keeps only its last windowSize bytes. These
            // are stored from index 0, and position is reset.
            if (count >= this.windowSize)
            {
                Array.Copy(data, offset + count - this.windowSize, this.buffer, 0, this.windowSize);
                this.position = 0;
                return;
            }
            if (this.position + count > this.windowSize)
            {
                // A write that crosses the end is split in two. For example, with windowSize 8,
                // position 6 and count 5, 2 bytes fill indexes 6 and 7, 3 bytes go to 0 to 2, and
                // position becomes 3.
                int firstPart = this.windowSize - this.position;
                Array.Copy(data, offset, this.buffer, this.position, firstPart);
                int secondPart = this.position + count - this.windowSize;
                Array.Copy(data, offset + firstPart, this.buffer, 0, secondPart);
                this.position = secondPart;
                return;
            }
            Array.Copy(data, offset, this.buffer, this.position, count);
            this.position += count;
            if (this.position == this.windowSize)
            {
                this.position = 0;
            }
        }

        /// <summary>
        /// Copies length bytes, starting distance bytes before the current write position.
        /// </summary>
        internal byte[] ReadHistory(int distance, int length)
        {
            byte[] history = new byte[length];
            if (this.position >= distance)
            {
                Array.Copy(this.buffer, this.position - distance, history, 0, length);
                return history;
            }
            // When distance is larger than position, the start lies before index 0 and wraps to
            // the tail of the buffer. For example, with windowSize 8, position 2, distance 5 and
            // length 4: wrapped is 3, so indexes 5 to 7 are copied, then index 0.
            int wrapped = distance - this.position;
            if (wrapped < length)
            {
                Array.Copy(this.buffer, this.windowSize - wrapped, history, 0, wrapped);
                Array.Copy(this.buffer, 0, history, wrapped, length - wrapped);
                return history;
            }
            // If the requested bytes all sit in the tail before the wrap point, one copy is
            // enough.
            Array.Copy(this.buffer, this.windowSize - wrapped, history, 0, length);
            return history;
        }
    }
}
