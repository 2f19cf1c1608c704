/*
 * Defines a business exception listing the properties of which at least one must be filled.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using System.Linq;
    using global::DORSANEX.Core.Exceptions;
    using Lanlafen.Aldelin.Host.Base;

    public class AtLeastOnePropertyShouldBeFilledException: BusinessException
    {

        #region Constructors

        /// <summary>
        /// The names are joined after the localized text, so {"Name", "Code"} gives "&lt;text&gt;:
        /// Name, Code". An empty array leaves a trailing ": ", and a null array makes string.Join
        /// throw.
        /// </summary>
        public AtLeastOnePropertyShouldBeFilledException(string[] properties)
            : base(ResourceManager.GetString("atLeastOnePropertyShouldBeFilled") + ": " + string.Join(", ", properties))
        {

        }

        #endregion
    }
}
