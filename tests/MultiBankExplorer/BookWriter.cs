/*
 * Builds a book file in memory and writes it out. Add and Entry collect data items and the typed
 * keys that point at them. Save sorts each index type's keys into fixed-size index blocks and
 * places the data after those blocks, then fills the header, the index table, the blocks and the
 * transformed data before a single File.WriteAllBytes. WriteShippedBooks fills two writers with
 * sample entries that name each other as their opposite book.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using MultiBankExplorer.Logic;

namespace MbeTests
{
    /// <summary>
    /// Writes book files (.mbb) in the layout Searcher reads (see its summary); the only encoder of
    /// the data. WriteShippedBooks made MultiBankExplorer/Dictionaries: to regenerate them, run
    /// the tests with MBE_WRITE_BOOKS set to that folder's full path.
    /// </summary>
    class BookWriter
    {
        const int BlockSize = Searcher.BlockSize;
        /// <summary>
        /// Sets the order of the index table rows and of the blocks; keys whose type is not listed
        /// here are never written.
        /// </summary>
        static readonly string[] IndexTypes = { "primary", "phrase", "amendment", "translation", "pronunciation", "image", "audio", "video" };

        readonly List<byte[]> data = new List<byte[]>();
        /// <summary>
        /// Several keys can point at one data item; Item3 is that item's index in data.
        /// </summary>
        readonly List<Tuple<string, string, int>> keys = new List<Tuple<string, string, int>>(); // type, key, data

        /// <summary>Adds data under keys written "type:key".</summary>
        internal void Add(byte[] bytes, params string[] typedKeys)
        {
            data.Add(bytes);
            foreach (string typedKey in typedKeys)
            {
                // Each key needs a colon: with none, IndexOf gives -1 and Remove(-1) throws. Only
                // the first colon splits, so "image:a:b" gets key "a:b".
                int colon = typedKey.IndexOf(':');
                keys.Add(Tuple.Create(typedKey.Remove(colon), typedKey.Substring(colon + 1), data.Count - 1));
            }
        }

        /// <summary>Adds an entry under its &lt;H&gt; headword (primary) and the other keys.</summary>
        internal void Entry(string text, params string[] typedKeys)
        {
            // The headword is the text after <H> up to the next '<', so "<H>cat<P>kočka" adds the
            // primary key "cat".
            Add(Encoding.UTF8.GetBytes(text), typedKeys.Concat(new[] { "primary:" + Regex.Match(text, "<H>([^<]*)").Groups[1].Value }).ToArray());
        }

        internal void Save(string path, string title, string opposite, bool displayBlocks)
        {
            var table = new List<Tuple<string, int, int>>();
            var blocks = new List<List<Tuple<string, int>>>();
            foreach (string type in IndexTypes)
            {
                // Keys are compared ordinally in their Normalize form, so each type's blocks hold
                // one sorted run.
                var sorted = keys.Where(k => k.Item1 == type).OrderBy(k => Searcher.Normalize(k.Item2, true), StringComparer.Ordinal).ToList();
                // Starting used at BlockSize makes the first key of each type open a new block, so
                // no block mixes two types.
                int first = blocks.Count, used = BlockSize;
                foreach (var key in sorted)
                {
                    // An index entry takes a 2-byte length, the key bytes, a 4-byte position and a
                    // 4-byte length, so "k0000" needs 15 bytes.
                    int size = 10 + Encoding.UTF8.GetByteCount(key.Item2);
                    // A new block is started once the next entry would leave fewer than two bytes
                    // of the current block free.
                    if (used + size > BlockSize - 2) { blocks.Add(new List<Tuple<string, int>>()); used = 0; }
                    blocks.Last().Add(Tuple.Create(key.Item2, key.Item3));
                    used += size;
                }
                // The first block is stored as 1 + first because block 0 holds the header; a type
                // without keys gets no row.
                if (sorted.Count > 0) table.Add(Tuple.Create(type, 1 + first, blocks.Count - first));
            }

            // data after the index blocks, an item in one block when it fits
            long[] positions = new long[data.Count];
            long position = (1L + blocks.Count) * BlockSize;
            for (int i = 0; i < data.Count; i++)
            {
                // An item that would cross a block boundary but fits in one block moves to the
                // next block start. For example, 100 bytes due at BlockSize - 40 into a block
                // start at the next block. Larger items stay where they are and span blocks.
                if (position % BlockSize + data[i].Length > BlockSize && data[i].Length <= BlockSize)
                    position += BlockSize - position % BlockSize;
                positions[i] = position;
                position += data[i].Length;
            }

            byte[] file = new byte[position];
            // The title's UTF-8 bytes start at offset 1; byte 0 stays zero.
            Encoding.UTF8.GetBytes(title, 0, title.Length, file, 1);
            var writer = new BinaryWriter(new MemoryStream(file));
            writer.Seek(Searcher.IndexTablePosition, SeekOrigin.Begin);
            writer.Write(table.Count);
            foreach (var row in table)
            {
                writer.Write(Encoding.UTF8.GetBytes(row.Item1.PadRight(16, '\0')));
                writer.Write(row.Item2);
                writer.Write(row.Item3);
            }
            Encoding.UTF8.GetBytes(opposite, 0, opposite.Length, file, 12032);
            file[12038] = (byte)(displayBlocks ? 0 : 1);
            for (int b = 0; b < blocks.Count; b++)
            {
                writer.Seek((1 + b) * BlockSize, SeekOrigin.Begin);
                foreach (var entry in blocks[b])
                {
                    byte[] key = Encoding.UTF8.GetBytes(entry.Item1);
                    writer.Write((ushort)key.Length);
                    writer.Write(key);
                    writer.Write((int)positions[entry.Item2]);
                    writer.Write(data[entry.Item2].Length);
                }
            }
            for (int i = 0; i < data.Count; i++)
            {
                // Each byte is XORed with the low byte of block*31 + j*7 + 0x5A, where block is
                // the item's starting block and j is the offset within the item. In block 3, byte
                // 2 uses 93 + 14 + 90 = 197. Applying the same XOR again restores the bytes.
                long block = positions[i] / BlockSize;
                for (int j = 0; j < data[i].Length; j++)
                    file[positions[i] + j] = (byte)(data[i][j] ^ (byte)(block * 31 + j * 7 + 0x5A));
            }
            File.WriteAllBytes(path, file);
        }

        internal static void WriteShippedBooks(string folder)
        {
            byte[] png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAMAAAAoyzS7AAAAA1BMVEX///+nxBvIAAAACklEQVQI12NgAAAAAgAB4iG8MwAAAABJRU5ErkJggg==");
            byte[] wav = Convert.FromBase64String("UklGRnQAAABXQVZFZm10IBAAAAABAAEAQB8AAEAfAAABAAgAZGF0YVAAAACAgICAgICAgICAgICAgICAgICAgICAgICAgICAgICAgICAgICAgICAgICAgICAgICAgICAgICAgICAgICAgICAgICAgICAgICAgICAgICAgA==");

            var encs = new BookWriter();
            encs.Entry("<H>dog<V>dɒɡ<VID>dog.wav<P>pes<P>psík<F>hot ~<PF>párek v rohlíku<I>dog.png<A>dog.wav" +
                "<GN>plural: dogs<AP>cat<AT>kočka<TN>Animals<TV>Pets<TO>dog.png", "phrase:hot dog", "translation:pes", "translation:psík");
            encs.Entry("<H>cat<P>kočka<AP>dog<AT>pes", "translation:kočka");
            encs.Entry("<H>color<P>barva", "amendment:colour", "translation:barva");
            encs.Entry("<H>colourful<P>barevný", "translation:barevný");
            encs.Entry("<H>home<P>domov<F>at ~<PF>doma", "phrase:at home", "translation:domov");
            encs.Entry("<H>morning<P>ráno<F>good ~<PF>dobré ráno", "phrase:good morning", "translation:ráno");
            encs.Entry("<H>new<P>nový<GN>newer, newest", "translation:nový");
            encs.Entry("<H>woman<P>žena", "translation:žena");
            encs.Add(png, "image:dog.png");
            encs.Add(wav, "audio:dog.wav");
            // Each book names the other's file name, without its extension, as its opposite.
            encs.Save(Path.Combine(folder, "encs01.mbb"), "English-Czech", "csen01", true);

            var csen = new BookWriter();
            csen.Entry("<H>pes<P>dog<GN>psa, psovi", "translation:dog");
            csen.Entry("<H>žena<P>woman<P>wife", "translation:woman", "translation:wife");
            csen.Entry("<H>nový<P>new<GN>nová, nové", "translation:new");
            csen.Entry("<H>sál<P>hall", "translation:hall");
            csen.Entry("<H>šál<P>scarf", "translation:scarf");
            csen.Entry("<H>kos<P>blackbird", "translation:blackbird");
            csen.Entry("<H>koš<P>basket", "translation:basket");
            // A phrase key can differ from its headword: "doma" is indexed under the entry dům.
            csen.Entry("<H>dům<P>house<F>doma<PF>at home", "phrase:doma", "translation:house");
            csen.Entry("<H>ráno<P>morning<F>dobré ~<PF>good morning", "phrase:dobré ráno", "translation:morning");
            csen.Save(Path.Combine(folder, "csen01.mbb"), "Czech-English", "encs01", true);
        }
    }
}
