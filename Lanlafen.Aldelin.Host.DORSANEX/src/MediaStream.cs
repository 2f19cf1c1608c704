/*
 * Mutable holder for a stream, its file name and its media type header.
 */
using System.IO;
using System.Net.Http.Headers;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class MediaStream
    {
        public Stream Stream { get; set; }
        public string FileName { get; set; }
        public MediaTypeHeaderValue MediaTypeHeader { get; set; }
    }
}
