/*
 * Outcome of preparing task XML: Fail carries no XML and a false Result, while Success keeps both
 * texts and the validation result.
 */
#nullable enable
namespace DORSANEX.Core.ImportExport;

public class XmlTaskPrepareResult
{
    public bool Result { get; }
    public string? OriginalXml { get; }
    public string? TransformedXml { get; }
    public XmlValidationResult? ValidationResult { get; }

    public static XmlTaskPrepareResult Fail()
        => new XmlTaskPrepareResult();

    public static XmlTaskPrepareResult Success(string original, string transformed, XmlValidationResult validationResult)
        => new XmlTaskPrepareResult(original, transformed, validationResult);

    private XmlTaskPrepareResult()
    {
        Result = false;
    }

    private XmlTaskPrepareResult(string original, string transformed, XmlValidationResult validationResult)
    {
        OriginalXml = original;
        TransformedXml = transformed;
        ValidationResult = validationResult;
        // A prepared result counts as successful only when validation reported no errors; the XML
        // is kept either way.
        Result = !validationResult.HasErrors();
    }
}
