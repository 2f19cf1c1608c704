/*
 * Three business-rule exceptions build on BusinessException. One carries a fixed message for
 * refusing to delete a tool type that a tool still uses, one passes a caller's message on, and one
 * signals a bad GTC package.
 */
using DORSANEX.Core.Exceptions;

namespace DORSANEX.ToolManagement.Core.Exceptions;

public class ToolTypeIsReferencedByToolException : BusinessException
{
    public ToolTypeIsReferencedByToolException()
        : base("Невозможно удалить тип инструмента - есть инструмент данного типа.")
    {
    }
}

public class ToolIdGeneratorException : BusinessException
{
    public ToolIdGeneratorException(string message) : base(message)
    {
    }
}

public class GtcPackageIsBadException : BusinessException
{
    public GtcPackageIsBadException()
        : base("GTC package is bad")
    { }
}
