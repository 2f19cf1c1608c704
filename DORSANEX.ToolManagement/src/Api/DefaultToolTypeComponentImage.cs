namespace DORSANEX.ToolManagement.Api;

/// <summary>
/// The picture shown for a tool type component that has none of its own: a blank placeholder,
/// embedded in this assembly, since the product's picture is not in the tree.
/// </summary>
internal static class DefaultToolTypeComponentImage
{
	public const string Name = "DefaultToolTypeComponentImage.png";

	public const string MediaType = "image/png";

	public static byte[] Data { get; } = Read();

	private static byte[] Read()
	{
		using var stream = typeof(DefaultToolTypeComponentImage).Assembly.GetManifestResourceStream(Name);
		using var memory = new MemoryStream();
		stream!.CopyTo(memory);
		return memory.ToArray();
	}
}
