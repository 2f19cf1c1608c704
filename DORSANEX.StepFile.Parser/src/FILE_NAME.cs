/*
 * Header record naming the file: name, time stamp, author and organization lists, preprocessor,
 * originating system and authorization, all as strings. The two lists arrive as object arrays and
 * are cast element by element, so a null list or a non-string element throws. The other values are
 * stored as given.
 */
using System.Linq;

namespace DORSANEX.StepFile.Parser
{
    [EntityInfo(Name = "FILE_NAME")]
    public class FILE_NAME : Entity
    {
        public string Filename { get; protected set; }
        public string TimeStamp { get; protected set; }
        public string[] Authors { get; protected set; }
        public string[] Organizations { get; protected set; }
        public string PreprocessorVersion { get; protected set; }
        public string OriginatingSystem { get; protected set; }
        public string Authorization { get; protected set; }

        public FILE_NAME(string filename, string timeStamp, object[] authors, object[] organizations, string preprocessorVersion, string originatingSystem, string authorization)
        {
            Filename = filename;
            TimeStamp = timeStamp;
            Authors = authors.Select(x => (string)x).ToArray();
            Organizations = organizations.Select(x => (string)x).ToArray();
            PreprocessorVersion = preprocessorVersion;
            OriginatingSystem = originatingSystem;
            Authorization = authorization;
        }
    }
}
