/*
 * Compresses and decompresses byte arrays entirely in memory with SharpZipLib's zlib-style deflate
 * streams, so Compress output is meant to be read back by DeCompressToBytes. Both methods return
 * null when the stream code throws.
 */
using System;
using System.IO.Compression;
using System.IO;
using ICSharpCode.SharpZipLib.Zip.Compression;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;
using UnityEngine;

public class CompressHelper
{
    /// <summary>
    /// 解压缩
    /// </summary>
    public static byte[] DeCompressToBytes(byte[] byteSource)
    {
        // This is built before the try, so an exception here, such as a null byteSource,
        // propagates to the caller instead of giving null.
        InflaterInputStream infStream = new InflaterInputStream(new MemoryStream(byteSource));
        try
        {
            MemoryStream memStream = new MemoryStream();
            int byteNumber;
            byte[] bufferRead = new byte[131072];
            // Reads in 128 KB chunks until Read returns 0 at the end of the data.
            while (true)
            {
                byteNumber = infStream.Read(bufferRead, 0, bufferRead.Length);
                if (byteNumber > 0)
                {
                    memStream.Write(bufferRead, 0, byteNumber);
                }
                else
                {
                    break;
                }
            }

            infStream.Close();
            byte[] result = memStream.ToArray();
            return result;

         }
        catch (Exception ex)
        {
            return null;
        }

    }

    /// <summary> 
    /// 压缩 
    /// </summary> 
    public static byte[] Compress(byte[] byteSource)
    {
        try
        {
            MemoryStream ms = new MemoryStream();
            // BEST_COMPRESSION picks the smallest output at the cost of speed.
            Deflater def = new Deflater(Deflater.BEST_COMPRESSION);
            DeflaterOutputStream ds = new DeflaterOutputStream(ms, def, 1024 * 128);
            ds.Write(byteSource, 0, byteSource.Length);
            // Close writes the last deflate block, so it must come before ToArray or the result is
            // cut short.
            ds.Close();
            byte[] result = ms.ToArray();
            return result;

        }
        catch (Exception ex)
        {
            return null;
        }
    }
}
