/*
 * Contract for getting an OrmCommandTracer; the middleware calls Initialize once per traced
 * request.
 */
using System.Data.Common;

using Lanlafen.Orm;

namespace DORSANEX.Core.Tracing;

public interface IOrmCommandTracerProvider
{
    OrmCommandTracer Get();
    OrmCommandTracer Initialize();
}
