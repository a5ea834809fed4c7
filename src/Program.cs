/*
 * Copies an input file to an output file, starting at the first byte-aligned occurrence of a fixed
 * marker in the file's first 64000 bytes and dropping everything before it. Main passes the two
 * path arguments to ExtractImage, or prints usage.
 */
using System;
using System.IO;
namespace SIN2IMG
{
    class Program
    {
        static string ByteToString(byte[] btc)
        {
            // BitConverter gives pairs such as "0A-FF"; removing the dashes leaves two hex
            // characters per byte, so a text index halves to a byte offset.
            string StrTmp = System.BitConverter.ToString(btc);
            StrTmp = StrTmp.Replace("-", string.Empty);
            return StrTmp;
        }

        private static void ExtractImage(string infile, string outfile)
        {
            int index;
            int StartPointint;
            FileStream fsFile = new FileStream(infile, FileMode.Open, FileAccess.Read);
            byte[] chunk = new byte[64000];
            string stringChunk = "";
            int len = 64000;
            // Only these first 64000 bytes are searched; for a shorter file the rest of the buffer
            // stays zero.
            fsFile.Read(chunk, 0, len);
            stringChunk = ByteToString(chunk);
            index = -1;
            StartPointint = 0;
            // The marker is searched as hex text, so an odd index means a match straddling byte
            // boundaries, and the search goes on past it. No match gives -1, and -1 / 2 is
            // 0, so the whole file is copied.
            do
            {
                index = stringChunk.IndexOf("0300000001000000FFFF000000000000", index + 1);/*magic sin metadata*/
            }
            while (index % 2 == 1);
            // For example, a match at text index 20 becomes byte offset 10.
            StartPointint = index / 2;
            fsFile.Close();
            BinaryReader monBinaryReader = new BinaryReader(File.Open(infile, FileMode.Open, FileAccess.Read));
            BinaryWriter monBinaryWriter = new BinaryWriter(File.Open(outfile, FileMode.Create));
            monBinaryReader.BaseStream.Seek(StartPointint, SeekOrigin.Begin);
            int monEntier = 0;
            monEntier = (int)monBinaryReader.BaseStream.Length;
            // Copies every byte from the marker to the end of the file.
            monBinaryWriter.Write(monBinaryReader.ReadBytes(monEntier - StartPointint));
            monBinaryWriter.Close();
            monBinaryReader.Close();
        }

        static void Main(string[] args)
        {
            // With fewer than two arguments nothing is read or written.
            if (args.Length < 2)
            {
            Console.WriteLine(" Sample Dev SE SIN2IMG, v1.02.3. (c) Sample Dev. 2010.");
            Console.WriteLine(" Usage: System.Sin System.Img");
            }
            else
            {
                ExtractImage(args[0], args[1]);
            }
        }
    }
}
