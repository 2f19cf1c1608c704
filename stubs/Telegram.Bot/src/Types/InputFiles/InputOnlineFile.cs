// Stand-in for the old Telegram.Bot API: a file uploaded with a request.
namespace Telegram.Bot.Types.InputFiles;

public class InputOnlineFile
{
    public Stream Content { get; }

    public string FileName { get; }

    public InputOnlineFile(Stream content, string fileName)
    {
        Content = content;
        FileName = fileName;
    }
}
