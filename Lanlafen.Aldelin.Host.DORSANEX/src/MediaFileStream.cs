/*
 * Pairs a file name with a stream it owns; disposing it disposes the stream, and a null stream is
 * tolerated.
 */
using System;
using System.IO;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class MediaFileStream : IDisposable
    {
        public string FileName { get; }

        public Stream Stream { get; }

        public void Dispose()
        {
            Stream?.Dispose();
        }

        public MediaFileStream(string fileName, Stream stream)
        {
            FileName = fileName;
            Stream = stream;
        }
    }
}
