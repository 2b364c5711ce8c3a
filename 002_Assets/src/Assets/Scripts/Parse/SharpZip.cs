/*
 * GZip-compresses and decompresses whole byte arrays in memory using SharpZipLib.
 */
using System.IO;
using ICSharpCode.SharpZipLib.GZip;

public static class SharpZip
{
	public static byte[] Compress(byte[] data)
	{
		using (MemoryStream output = new MemoryStream())
		{
			using (GZipOutputStream zip = new GZipOutputStream(output))
			{
				zip.Write(data, 0, data.Length);
			}
			// ToArray runs after the gzip stream is disposed, so its final block and trailer are
			// written. A closed MemoryStream still allows ToArray.
			return output.ToArray();
		}
	}

	public static byte[] Decompress(byte[] data)
	{
		using (GZipInputStream zip = new GZipInputStream(new MemoryStream(data)))
		using (MemoryStream output = new MemoryStream())
		{
			zip.CopyTo(output);
			return output.ToArray();
		}
	}
}
