/*
 * Base for task handlers that turn an XML task into a result. Subclasses implement Process and may
 * call Map to convert whatever object they produce into the requested result type, falling back on
 * the mapper behind the shared result serializer.
 */
using System;
using System.Xml.Serialization;

namespace DORSANEX.Core.ImportExport;

public abstract class XmlTaskHandlerBase
{
    private readonly XmlTaskResultSerializer resultSerializer;

    protected XmlTaskHandlerBase(XmlTaskResultSerializer resultSerializer)
    {
        this.resultSerializer = resultSerializer ?? throw new  ArgumentNullException(nameof(resultSerializer));
    }

    public abstract XmlTaskResultBase Process(XmlTaskBase task);

    protected void FillExtraFields<T>(T destination, XmlExtraField[] extraFields) where T : Lanlafen.Orm.Entity
    {
        if (destination == null)
        {
            return;
        }
    }

    /// <summary>
    /// A null input maps to null, and an object already of type TResult is returned as is without
    /// any mapping.
    /// </summary>
    protected TResult Map<TResult>(object result) where TResult : XmlTaskResultBase
    {
        if (result == null)
        {
            return null;
        }

        if (result is TResult)
        {
            return (TResult)result;
        }

        return resultSerializer.Map<TResult>(result.GetType(), result);
    }
}
