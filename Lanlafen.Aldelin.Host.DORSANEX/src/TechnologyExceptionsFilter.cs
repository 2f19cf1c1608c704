/*
 * Turns a unique-name violation on Technology into an InvalidOperationException that carries a
 * localized message. Every other exception passes through untouched.
 */
using System;
using DORSANEX.Core.Localization;
using Microsoft.AspNetCore.Mvc.Filters;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class TechnologyExceptionsFilter : ExceptionFilterAttribute
{
    private readonly ILocalizationService<LocalizationResources> localizer;

    public TechnologyExceptionsFilter(ILocalizationService<LocalizationResources> localizer)
    {
        this.localizer = localizer;
    }


    public override void OnException(ExceptionContext context)
    {
        if (context.Exception is UniqueConstraintViolationException exception
            && exception.Info.Type.UnderlyingType == typeof(Technology)
            && exception.Info.Constraint == "Technology.IX_Name")
        {
            // Parentheses are stripped from the violating value, so "(Lathe 1)" becomes "Lathe 1"
            // before it goes into the message.
            var excessValue = exception.Info.Value.Replace(")", "").Replace("(", "");
            var localizedMessage = localizer.Translate(nameof(LocalizationResources.technologyNameAlreadyExists), excessValue);
            // Because context.Exception is replaced before the base call, handling after this
            // filter sees the new exception, not the ORM one.
            context.Exception = new InvalidOperationException(localizedMessage);
        }

        base.OnException(context);
    }
}
