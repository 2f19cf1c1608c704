/*
 * Asks NSwag's schema generator, on each document generation, for a schema of every listed type,
 * so these types appear in the document even when no HTTP action references them.
 */
using NSwag.Generation.Processors;
using NSwag.Generation.Processors.Contexts;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Web;

public sealed class AdditionalTypesDocumentProcessor : IDocumentProcessor
{
    private static readonly Type[] Types =
    [
        typeof(SettingsEnum),
        typeof(JobOverproductionProhibitionType),
        ..SignalRAdditionalTypes.Types,
    ];

    public void Process(DocumentProcessorContext context)
    {
        foreach (var type in Types)
        {
            context.SchemaGenerator.Generate(type, context.SchemaResolver);
        }
    }
}
