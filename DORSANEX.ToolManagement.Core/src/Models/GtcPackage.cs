/*
 * Reads a GTC package from a zip stream and keeps the archive open until it is disposed. The
 * constructor must run in a fixed order. It first deserializes three XML descriptor entries. It
 * then parses the P21 file of every product in the assortment into a Tool, keyed by product id.
 * Last, it finds the single assembly tool, if there is one. Later calls list and read picture,
 * drawing or other entries from the same archive, so they only work before Dispose.
 */
using DORSANEX.GtcPackage;
using DORSANEX.StepFile.Parser;
using System.IO.Compression;
using Lanlafen.Orm;

namespace DORSANEX.ToolManagement.Core.Models;

/// <summary>
/// Groups the three deserialized descriptor documents. The constructor always fills all three.
/// </summary>
public class GtcPackageDescription
{
    public package_assortment PackageAssortment { get; init; } = null!;
    public package_meta_data PackageMetaData { get; init; } = null!;
    public package_subset_assortment PackageSubsetAssortment { get; init; } = null!;
}

/// <summary>
/// Disposing this object disposes the ZipArchive. Because the archive is created without leaveOpen,
/// that also closes the stream that was passed in.
/// </summary>
public class GtcPackage: IDisposable {
    public ZipArchive ZipArchive { get; }
    public GtcPackage(Stream fileStream) {
        ZipArchive = new(fileStream);

        var packageAssortment = DeserializeEntry<package_assortment>("package_assortment.xml");
        var packageMetaData = DeserializeEntry<package_meta_data>("package_meta_data.xml");
        var packageSubsetAssortment = DeserializeEntry<package_subset_assortment>("package_subset_assortment.xml");

        PackageDescription = new GtcPackageDescription
        {
            PackageAssortment = packageAssortment,
            PackageMetaData = packageMetaData,
            PackageSubsetAssortment = packageSubsetAssortment
        };

        var itemAssortment = PackageDescription.PackageSubsetAssortment.subset.First(x => x.subset_id == "ItemAssortment");
        // The AssemblyAssortment subset is optional. Its first item's product id marks which
        // parsed tool is the assembly. If the subset or its items are missing, the id is null and
        // AssemblyTool stays null.
        var assemblyAssortment = PackageDescription.PackageSubsetAssortment.subset.FirstOrDefault(x => x.subset_id == "AssemblyAssortment");
        var assemblyItemProductId = assemblyAssortment?.items.FirstOrDefault();

        var assemblyTool = (Tool?)null;

        Tools = PackageDescription.PackageAssortment.Items.Select(
                  item => {
                    using StreamReader sr = new(ZipArchive.GetEntry(item.p21_file_url[1..])!
                                                          .Open());
                    var tmp = (ToolParser.ParseTool(sr.ReadToEnd()), item.product_id); 
                    // Writes the captured local from inside the lambda. ToDictionary enumerates
                    // every item before the assignment to AssemblyTool below, so the value is
                    // final by then.
                    if (item.product_id == assemblyItemProductId) assemblyTool = tmp.Item1;
                    return tmp;
                    }
                    )
                  .ToDictionary(x => x.product_id, x => x.Item1);
        AssemblyTool = assemblyTool;
    }

    public IReadOnlyDictionary<string, Tool> Tools { get; }

    public Tool? AssemblyTool { get; }

    public GtcPackageDescription PackageDescription { get; }

    /// <summary>
    /// Matches on a FullName prefix but returns only each entry's Name. Files in nested folders
    /// therefore lose their path, and directory entries come back as empty names.
    /// </summary>
    public IEnumerable<string> GetEntries(string folder) =>
        ZipArchive.Entries.Where(x => x.FullName.StartsWith(folder))
                          .Select(x => x.Name);

    public IEnumerable<string> GetProductPictures() =>
        ZipArchive.Entries.Where(x => x.FullName.StartsWith("product_pictures/"))
                          .Select(x => x.Name);

    public IEnumerable<string> GetProductFamilyDrawings() =>
        ZipArchive.Entries.Where(x => x.FullName.StartsWith("product_family_drawings/"))
                          .Select(x => x.Name);

    /// <summary>
    /// These two readers rebuild the full entry path from a bare name returned by the matching Get
    /// method.
    /// </summary>
    public byte[] ReadProductPicture(string fileName) => ReadFile($"product_pictures/{fileName}");
    public byte[] ReadProductFamilyDrawing(string fileName) => ReadFile($"product_family_drawings/{fileName}");

    /// <summary>
    /// Copies the whole entry into memory and returns it as a byte array. A name that is not in the
    /// archive makes GetEntry return null, so Open throws.
    /// </summary>
    public byte[] ReadFile(string fileName) {
        var entry = ZipArchive.GetEntry(fileName);
        using var fileStream = entry
                              .Open();
        using var memoryStream = new MemoryStream();
        fileStream.CopyTo(memoryStream);
        return memoryStream.ToArray();
        }

    /// <summary>
    /// Deserializes one named XML entry into T with XmlSerializer. The stream is closed before the
    /// result is returned.
    /// </summary>
    private T DeserializeEntry<T>(string name) {
        using var fileStream = ZipArchive.GetEntry(name)
                                         .Open();
        var serializer = new System.Xml.Serialization.XmlSerializer(typeof(T));
        return (T)serializer.Deserialize(fileStream)!;
        }

    public void Dispose() {
        ZipArchive.Dispose();
        }

}
