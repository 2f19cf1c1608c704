/*
 * Prepares incoming task XML by transforming it with the given encoding, stripping a leading UTF-8
 * byte order mark from both the original and the transformed text, and validating the transformed
 * text. A failure in transformation or validation is logged and turned into a failed result
 * instead of an exception.
 */
namespace DORSANEX.Core.ImportExport;

using System;
using System.Text;
using Microsoft.Extensions.Logging;

public class XmlTaskPrepareService : IXmlTaskPrepareService
{
    /// <summary>
    /// Decoding the UTF-8 preamble yields the single byte-order-mark character, so strings read
    /// with a BOM can be matched by an ordinal prefix check.
    /// </summary>
    private readonly string byteOrderMarkUtf8 = Encoding.UTF8.GetString(Encoding.UTF8.GetPreamble());
    private readonly IXmlTransformer transformer;
    private readonly ITaskValidator taskValidator;
    private readonly ILogger<XmlTaskPrepareService> logger;

    public XmlTaskPrepareService(
        IXmlTransformer transformer,
        ITaskValidator taskValidator,
        ILogger<XmlTaskPrepareService> logger)
    {
        this.transformer = transformer ?? throw new ArgumentNullException(nameof(transformer));
        this.taskValidator = taskValidator;
        this.logger = logger ?? throw new ArgumentNullException(nameof(logger));
    }

    public XmlTaskPrepareResult Prepare(string xml, Encoding encoding)
    {
        string? transformedXml;
        try
        {
            transformedXml = transformer.Transform(xml, encoding);
        }
        catch (Exception e)
        {
            logger.LogError(e, e.Message);
            return XmlTaskPrepareResult.Fail();
        }

        var originalXml = xml;
        // The mark is removed only at the very start, so a string without one is returned
        // unchanged.
        if (originalXml.StartsWith(byteOrderMarkUtf8, StringComparison.Ordinal))
        {
            originalXml = originalXml.Remove(0, byteOrderMarkUtf8.Length);
        }

        if (transformedXml.StartsWith(byteOrderMarkUtf8, StringComparison.Ordinal))
        {
            transformedXml = transformedXml.Remove(0, byteOrderMarkUtf8.Length);
        }

        try
        {
            var validationResult = taskValidator.Validate(transformedXml);

            return XmlTaskPrepareResult.Success(originalXml, transformedXml, validationResult);
        }
        catch (Exception e)
        {
            logger.LogError(e, e.Message);
            return XmlTaskPrepareResult.Fail();
        }
    }
}
