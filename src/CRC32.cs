using System.IO;

// EFFECTS: Computes CRC-32 checksums of streams and strings.
public class CRC32
{
	private const int BUFFER_SIZE = 1024;
	
	public CRC32()
	{
		// This is the reflected CRC-32 polynomial. Each table entry is its index byte run through
		// eight shift-and-xor steps.
		uint polynomial = 0xEDB88320;
		crc32Table = new uint[256];
		
		for (uint i = 0; i < 256; i++)
		{
			uint value = i;
			for (uint bit = 8; bit > 0; bit--)
			{
				if ((value & 1) == 1)
				{
					value = (value >> 1) ^ polynomial;
				}
				else
				{
					value >>= 1;
				}
			}
			crc32Table[i] = value;
		}
	}
	
	// EFFECTS: Returns the checksum of the remaining bytes in stream.
	public uint GetCrc32(Stream stream)
	{
		// The value starts at all ones and is complemented at the end. Empty input therefore
		// returns 0.
		uint crc = uint.MaxValue;
		byte[] buffer = new byte[BUFFER_SIZE];
		int count = BUFFER_SIZE;
		
		int bytesRead = stream.Read(buffer, 0, count);
		while (bytesRead > 0)
		{
			for (int i = 0; i < bytesRead; i++)
			{
				crc = (crc >> 8) ^ crc32Table[buffer[i] ^ (crc & 0xFF)];
			}
			bytesRead = stream.Read(buffer, 0, count);
		}
		
		return ~crc;
	}
	
	// EFFECTS: Returns the checksum of the characters in text.
	public uint GetCrc32(string text)
	{
		uint crc = uint.MaxValue;
		
		for (int i = 0; i < text.Length; i++)
		{
			// Only the low 8 bits of each char are used, so this matches the stream overload only
			// for text whose characters are all below 256.
			crc = (crc >> 8) ^ crc32Table[(text[i] ^ crc) & 0xFF];
		}
		
		return ~crc;
	}
	
	private uint[] crc32Table;
}
