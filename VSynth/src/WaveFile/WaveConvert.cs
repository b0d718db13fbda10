/*
 * Converts raw PCM sample bytes to and from WaveDouble channel arrays for the layout in Format,
 * handling 8, 16, 24 and 32 bits per sample with one or two channels. Convert decodes interleaved
 * frames into a left array and, for two channels, a right array, using BitConverter's byte order.
 * Multiplicate scales a WaveDouble by a constant chosen from the bit depth. WriteWaveData encodes
 * each value back by casting it to the target integer width.
 */
using System;
using static WaveFormat.Wave;
using System.Text;
using System.IO;

namespace WaveFile
{
	public class WaveConvert
	{
		public const double Multiplicator_8Bits  = 37;
		public const double Multiplicator_16Bits = 9362;
		public const double Multiplicator_24Bits = 2396745;
		public const double Multiplicator_32Bits = 613566757;

		public WAVEFORMATEX Format;

		protected WaveConvert()
		{
		}

		public WaveConvert( WAVEFORMATEX format )
		{
			Format = format;
		}

		public WaveDouble Convert( byte[] data )
		{
			// Counts whole frames. With 16-bit stereo a frame is 4 bytes, so 1000 bytes give 250
			// frames, and any trailing partial frame is ignored.
			int count = data.Length / ( ( Format.wBitsPerSample / 8 ) * Format.nChannels );
			double[] left = new double[count];
			// With one channel, right stays null and only left is filled.
			double[] right = Format.nChannels == 2 ? new double[count] : null;
			int index = 0;
			for ( int c = 0; c < count; c++ )
			{
				if ( Format.wBitsPerSample == 8 )
				{
					// The unsigned byte value 0 to 255 is stored as is.
					left[c] = data[index++];
					if ( right != null )
						right[c] = data[index++];
				}
				else if ( Format.wBitsPerSample == 16 )
				{
					left[c] = BitConverter.ToInt16( data, index );
					index += 2;
					if ( right != null )
					{
						right[c] = BitConverter.ToInt16( data, index );
						index += 2;
					}
				}
				else if ( Format.wBitsPerSample == 24 )
				{
					// The fourth byte stays 0. Shifting left then right by 8 sign-extends bit 23,
					// so bytes FF FF FF give -1.
					byte[] tmpData = new byte[4];
					tmpData[0] = data[index++];
					tmpData[1] = data[index++];
					tmpData[2] = data[index++];
					left[c] = BitConverter.ToInt32( tmpData, 0 ) << 8 >> 8;
					if ( right != null )
					{
						tmpData[0] = data[index++];
						tmpData[1] = data[index++];
						tmpData[2] = data[index++];
						right[c] = BitConverter.ToInt32( tmpData, 0 ) << 8 >> 8;
					}
				}
				else if ( Format.wBitsPerSample == 32 )
				{
					left[c] = BitConverter.ToInt32( data, index );
					index += 4;
					if ( right != null )
					{
						right[c] = BitConverter.ToInt32( data, index );
						index += 4;
					}
				}
			}
			return new WaveDouble( left, right );
		}

		public static void ConvertToMono( ref double[] to, double[] left, double[] right )
		{
			// Without a right channel, to is made to refer to the left array itself. Otherwise
			// each element becomes (to[c] + left + right) / 2, so to must be at least as long as
			// left. For example, 0, 4 and 2 give 3.
			if ( right == null )
				to = left;
			else for ( int c = 0; c < left.Length; c++ )
			{
				to[c] += left[c] + right[c];
				to[c] /= 2;
			}
		}

		public void Multiplicate( WaveDouble data )
		{
			// For other bit depths the data is left unscaled.
			if ( Format.wBitsPerSample == 8 )
				data.Multiplicate( Multiplicator_8Bits );
			else if ( Format.wBitsPerSample == 16 )
				data.Multiplicate( Multiplicator_16Bits );
			else if ( Format.wBitsPerSample == 24 )
				data.Multiplicate( Multiplicator_24Bits );
			else if ( Format.wBitsPerSample == 32 )
				data.Multiplicate( Multiplicator_32Bits );
		}

		public void WriteWaveData( Stream stream, WaveDouble data )
		{
			for ( int c = 0; c < data.Left.Length; c++ )
			{
				if ( Format.wBitsPerSample == 8 )
				{
					// Right is written only for two-channel formats. Values are cast and truncated
					// to the target integer type.
					stream.WriteByte( ( byte )data.Left[c] );
					if ( Format.nChannels == 2 )
						stream.WriteByte( ( byte )data.Right[c] );
				}
				else if ( Format.wBitsPerSample == 16 )
				{
					stream.Write( BitConverter.GetBytes( ( Int16 )data.Left[c] ), 0, 2 );
					if ( Format.nChannels == 2 )
						stream.Write( BitConverter.GetBytes( ( Int16 )data.Right[c] ), 0, 2 );
				}
				else if ( Format.wBitsPerSample == 24 )
				{
					// Only the first three bytes of the 32-bit value are written.
					byte[] bytes = BitConverter.GetBytes( ( Int32 )data.Left[c] );
					stream.Write( bytes, 0, 3 );
					if ( Format.nChannels == 2 )
					{
						bytes = BitConverter.GetBytes( ( Int32 )data.Right[c] );
						stream.Write( bytes, 0, 3 );
					}
				}
				else if ( Format.wBitsPerSample == 32 )
				{
					stream.Write( BitConverter.GetBytes( ( Int32 )data.Left[c] ), 0, 4 );
					if ( Format.nChannels == 2 )
						stream.Write( BitConverter.GetBytes( ( Int32 )data.Right[c] ), 0, 4 );
				}
			}
		}
	}
}
