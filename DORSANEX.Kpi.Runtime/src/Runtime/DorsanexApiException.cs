/*
 * Exceptions for failed interval requests, carrying the configuration, the equipment id and the
 * HTTP status; the not-found subclass passes a fixed 404 and its own message through the protected
 * constructor.
 */
using System.Net;
using DORSANEX.Kpi.Configuration;

namespace DORSANEX.Kpi.Runtime;

public class DorsanexApiException : Exception
{
    /// <summary>
    /// The message uses value.Name and the Id's ToString, which is its numeric value.
    /// </summary>
    public DorsanexApiException(BasicValueConfiguration value, Id equipmentId, HttpStatusCode statusCode)
        : base($"Api response failed for {value.Name} value on equipment {equipmentId} with statusCode={statusCode}")
    {
        ResponseStatusCode = statusCode;
        Value = value;
        EquipmentId = equipmentId;
    }

    public HttpStatusCode ResponseStatusCode { get; }
    public BasicValueConfiguration Value { get; }
    public Id EquipmentId { get; }

    protected DorsanexApiException(HttpStatusCode statusCode, string message, BasicValueConfiguration value, Id equipmentId)
        : base(message)
    {
        ResponseStatusCode = statusCode;
        Value = value;
        EquipmentId = equipmentId;
    }
}

public class DorsanexApiValueNotFoundException : DorsanexApiException
{
    /// <summary>
    /// Unlike the base message, this one interpolates the configuration object itself, so its
    /// ToString decides the text.
    /// </summary>
    public DorsanexApiValueNotFoundException(BasicValueConfiguration value, Id equipmentId) : base(HttpStatusCode.NotFound, $"Value {value} on equipment {equipmentId.IdValue} not found response", value, equipmentId)
    {
    }
}
