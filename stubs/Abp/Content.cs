// Stand-in for ABP's Volo.Abp.Content: a stream with a file name and content type.
using System.IO;

namespace Volo.Abp.Content;

public interface IRemoteStreamContent
{
    string? FileName { get; }

    string ContentType { get; }

    Stream GetStream();
}

public class RemoteStreamContent : IRemoteStreamContent
{
    private readonly Stream _stream;

    public string? FileName { get; }

    public string ContentType { get; }

    public RemoteStreamContent(Stream stream, string? fileName = null, string? contentType = null)
    {
        _stream = stream;
        FileName = fileName;
        ContentType = contentType ?? "application/octet-stream";
    }

    public Stream GetStream() => _stream;
}
