/*
 * Supplies an expression form of the computed ProductVersion.Name property, so the ORM can
 * translate it inside queries. The lambda repeats the property's null check and its "Name #Number"
 * format.
 */
using System;
using System.Linq.Expressions;
using Lanlafen.Core;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [CompilerContainer(typeof (Expression))]
    public static class ProductVersionCompilers
    {
        /// <summary>
        /// Defines the product version name.
        /// </summary>
        [Compiler(typeof (ProductVersion), "Name", TargetKind.PropertyGet)]
        public static Expression GetProductVersionName(Expression d)
        {
            Expression<Func<ProductVersion, string>> expression =
                version => version.Product == null
                               ? null
                               : version.Product.Name + " #" + version.VersionNumber;

            // The lambda's version parameter is bound to the given expression d.
            return expression.BindParameters(d);
        }
    }
}
