/*
 * Reads one uploaded form file fully into memory and returns its file name and its contents
 * decoded as UTF-8 text. It returns null when the request has no form files or fewer files than
 * the index needs.
 */
using Microsoft.AspNetCore.Http;
using System;
using System.Text;
using System.Threading.Tasks;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public static class ControllerUtils
    {
        public class UploadedFile
        {
            public string Name;
            public string Data;
        }

        public static async Task<UploadedFile> GetUploadedFileAsync(HttpRequest request, int index = 0)
        {
            // Index 0 needs at least one file, and index 2 needs at least three.
            if (request.Form?.Files == null || request.Form.Files.Count < index + 1)
            {
                return null;
            }

            var formFile = request.Form.Files[index];

            var file = new Byte[formFile.Length];
            using (var stream = formFile.OpenReadStream())
            {
                // Reads until the buffer is full or the stream ends, and an early end does not
                // throw.
                await stream.ReadAtLeastAsync(file, file.Length, false);
            }
            return new UploadedFile()
            {
                Name = FileNameHelper.GetFileName(formFile),
                Data = Encoding.UTF8.GetString(file)
            };
        }
    }
}
