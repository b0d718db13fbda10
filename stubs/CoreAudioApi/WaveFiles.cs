// Stand-in helper for the Windows audio endpoints of AudioClient.cs: the WAV files the render endpoint plays into and the capture endpoint records from.
using System;
using System.IO;
using System.Text;
using WaveMidiLib.Wave;

namespace CoreAudioApi
{
    /// <summary>
    /// Appends PCM frames to a RIFF/WAVE file and keeps its sizes right after each write. A file
    /// that is no WAV file of the same format is started anew.
    /// </summary>
    internal class WaveFileAppender : IDisposable
    {
        private const int HeaderSize = 44;

        private readonly FileStream _Stream;
        private long _DataBytes;

        public WaveFileAppender(string path, WaveFormat format)
        {
            byte[] header = CreateHeader(format);
            _Stream = new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
            byte[] existing = new byte[HeaderSize];
            bool same = _Stream.Length >= HeaderSize && _Stream.Read(existing, 0, HeaderSize) == HeaderSize;
            // the sizes at 4 and 40 may differ, the rest must match
            for (int i = 8; same && i < 40; i++)
                same = existing[i] == header[i];
            if (same)
            {
                _DataBytes = _Stream.Length - HeaderSize;
            }
            else
            {
                _Stream.SetLength(0);
                _Stream.Write(header, 0, HeaderSize);
            }
            PatchSizes();
        }

        private static byte[] CreateHeader(WaveFormat format)
        {
            MemoryStream header = new MemoryStream(HeaderSize);
            BinaryWriter writer = new BinaryWriter(header);
            writer.Write(Encoding.ASCII.GetBytes("RIFF"));
            writer.Write(36);
            writer.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
            writer.Write(16);
            writer.Write((short)1);
            writer.Write((short)format.Channels);
            writer.Write(format.SampleRate);
            writer.Write(format.SampleRate * format.BlockAlign);
            writer.Write((short)format.BlockAlign);
            writer.Write((short)format.BitsPerSample);
            writer.Write(Encoding.ASCII.GetBytes("data"));
            writer.Write(0);
            return header.ToArray();
        }

        public void Write(byte[] frames)
        {
            _Stream.Seek(HeaderSize + _DataBytes, SeekOrigin.Begin);
            _Stream.Write(frames, 0, frames.Length);
            _DataBytes += frames.Length;
            PatchSizes();
        }

        private void PatchSizes()
        {
            _Stream.Seek(4, SeekOrigin.Begin);
            _Stream.Write(BitConverter.GetBytes((int)(HeaderSize - 8 + _DataBytes)), 0, 4);
            _Stream.Seek(40, SeekOrigin.Begin);
            _Stream.Write(BitConverter.GetBytes((int)_DataBytes), 0, 4);
            _Stream.Flush();
        }

        public void Dispose()
        {
            _Stream.Dispose();
        }
    }

    /// <summary>
    /// Reads the PCM frames of a RIFF/WAVE file from its start, converted to the format asked
    /// (sample width, channels, and the rate by taking the nearest frame).
    /// </summary>
    internal class WaveFileSource : IDisposable
    {
        private readonly FileStream _Stream;
        private readonly WaveFormat _Format;
        private readonly long _DataStart;
        private readonly long _Frames;
        private double _Position;

        /// <summary>
        /// Null for no file; throws when the file is no integer PCM WAV file.
        /// </summary>
        public static WaveFileSource Open(string path)
        {
            if (string.IsNullOrEmpty(path))
                return null;
            return new WaveFileSource(path);
        }

        public static WaveFormat ReadFormat(string path)
        {
            using (WaveFileSource source = Open(path))
                return source == null ? null : source._Format;
        }

        private WaveFileSource(string path)
        {
            _Stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            try
            {
                BinaryReader reader = new BinaryReader(_Stream);
                if (Encoding.ASCII.GetString(reader.ReadBytes(4)) != "RIFF")
                    throw new InvalidDataException(path + " is no RIFF file.");
                reader.ReadInt32();
                if (Encoding.ASCII.GetString(reader.ReadBytes(4)) != "WAVE")
                    throw new InvalidDataException(path + " is no WAVE file.");
                while (true)
                {
                    string id = Encoding.ASCII.GetString(reader.ReadBytes(4));
                    long size = reader.ReadUInt32();
                    long next = _Stream.Position + size + (size & 1);
                    if (id == "fmt ")
                    {
                        short tag = reader.ReadInt16();
                        short channels = reader.ReadInt16();
                        int sampleRate = reader.ReadInt32();
                        reader.ReadInt32();
                        reader.ReadInt16();
                        short bits = reader.ReadInt16();
                        // WAVE_FORMAT_EXTENSIBLE: the sub format's first two bytes are its tag
                        if (tag == unchecked((short)0xFFFE) && size >= 40)
                        {
                            _Stream.Seek(8, SeekOrigin.Current);
                            tag = reader.ReadInt16();
                        }
                        if (tag != 1 || (bits != 8 && bits != 16 && bits != 24 && bits != 32) || channels < 1)
                            throw new InvalidDataException(path + " holds no integer PCM.");
                        _Format = new WaveFormat(sampleRate, bits, channels);
                    }
                    else if (id == "data")
                    {
                        if (_Format == null)
                            throw new InvalidDataException(path + " has no format before its data.");
                        _DataStart = _Stream.Position;
                        _Frames = Math.Min(size, _Stream.Length - _DataStart) / _Format.BlockAlign;
                        return;
                    }
                    _Stream.Seek(next, SeekOrigin.Begin);
                }
            }
            catch (EndOfStreamException)
            {
                _Stream.Dispose();
                throw new InvalidDataException(path + " has no data chunk.");
            }
            catch
            {
                _Stream.Dispose();
                throw;
            }
        }

        /// <summary>
        /// Fills frames (in format) with the next frames of the file, zeros past its end. False when
        /// the file had no frame left.
        /// </summary>
        public bool Read(byte[] frames, WaveFormat format)
        {
            int count = frames.Length / format.BlockAlign;
            double step = (double)_Format.SampleRate / format.SampleRate;
            long first = (long)_Position;
            if (first >= _Frames)
                return false;
            long last = Math.Min((long)(_Position + (count - 1) * step), _Frames - 1);
            byte[] source = new byte[(last - first + 1) * _Format.BlockAlign];
            _Stream.Seek(_DataStart + first * _Format.BlockAlign, SeekOrigin.Begin);
            int read = 0;
            while (read < source.Length)
            {
                int n = _Stream.Read(source, read, source.Length - read);
                if (n <= 0)
                    break;
                read += n;
            }
            Array.Clear(frames, 0, frames.Length);
            int sourceBytes = _Format.BitsPerSample / 8;
            int targetBytes = format.BitsPerSample / 8;
            for (int i = 0; i < count; i++)
            {
                long frame = (long)(_Position + i * step);
                if (frame > last)
                    break;
                int from = (int)(frame - first) * _Format.BlockAlign;
                for (int c = 0; c < format.Channels; c++)
                {
                    int sample = ReadSample(source, from + Math.Min(c, _Format.Channels - 1) * sourceBytes, sourceBytes);
                    WriteSample(frames, i * format.BlockAlign + c * targetBytes, targetBytes, sample);
                }
            }
            _Position += count * step;
            return true;
        }

        /// <summary>
        /// The sample scaled to 32 bits.
        /// </summary>
        private static int ReadSample(byte[] data, int offset, int bytes)
        {
            if (bytes == 1)
                return (data[offset] - 128) << 24;
            int value = 0;
            for (int b = 0; b < bytes; b++)
                value |= data[offset + b] << (8 * (4 - bytes + b));
            return value;
        }

        private static void WriteSample(byte[] data, int offset, int bytes, int value)
        {
            if (bytes == 1)
            {
                data[offset] = (byte)((value >> 24) + 128);
                return;
            }
            for (int b = 0; b < bytes; b++)
                data[offset + b] = (byte)(value >> (8 * (4 - bytes + b)));
        }

        public void Dispose()
        {
            _Stream.Dispose();
        }
    }
}
