using System;
using System.IO;
using System.Text;
using static WaveFormat.Wave;

namespace WaveFile
{
	/// <summary>
	/// Writes integer PCM into a RIFF/WAVE file. The header is written first with sizes of 0;
	/// Dispose patches the sizes and closes the file.
	/// </summary>
	public class WaveFileOutput : WaveConvert, IDisposable
	{
		private const int HeaderSize = 44;

		private FileStream _Stream;

		/// <summary>
		/// Creates or overwrites file. The header always says PCM and takes block align and byte
		/// rate from channels and bits, whatever format holds in those fields.
		/// </summary>
		public WaveFileOutput( string file, WAVEFORMATEX format )
			: base( format )
		{
			_Stream = new FileStream( file, FileMode.Create, FileAccess.Write );
			WriteHeader( 0, 0 );
		}

		/// <summary>
		/// Appends the frames, left then right for stereo.
		/// </summary>
		public void WriteLeftRightData( WaveDouble data )
		{
			WriteWaveData( _Stream, data );
		}

		private void WriteHeader( long dataLength, int pad )
		{
			short blockAlign = ( short )( Format.nChannels * ( Format.wBitsPerSample / 8 ) );
			// Not disposed: that would close the stream.
			BinaryWriter writer = new BinaryWriter( _Stream );
			_Stream.Seek( 0, SeekOrigin.Begin );
			writer.Write( Encoding.ASCII.GetBytes( "RIFF" ) );
			writer.Write( ( int )( HeaderSize - 8 + dataLength + pad ) );
			writer.Write( Encoding.ASCII.GetBytes( "WAVEfmt " ) );
			writer.Write( 16 );
			writer.Write( ( short )WAVEFORMATTAG.WAVE_FORMAT_PCM );
			writer.Write( Format.nChannels );
			writer.Write( Format.nSamplesPerSec );
			writer.Write( Format.nSamplesPerSec * blockAlign );
			writer.Write( blockAlign );
			writer.Write( Format.wBitsPerSample );
			writer.Write( Encoding.ASCII.GetBytes( "data" ) );
			writer.Write( ( int )dataLength );
			writer.Flush();
		}

		public void Dispose()
		{
			if ( _Stream != null )
			{
				long dataLength = _Stream.Length - HeaderSize;
				// RIFF chunks are word aligned: an odd data chunk gets a pad byte that only the
				// RIFF size counts.
				int pad = ( int )( dataLength & 1 );
				if ( pad != 0 )
				{
					_Stream.Seek( 0, SeekOrigin.End );
					_Stream.WriteByte( 0 );
				}
				WriteHeader( dataLength, pad );
				_Stream.Dispose();
				_Stream = null;
			}
		}
	}
}
