/*
 * Defines a business exception for an inactive driver.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using global::DORSANEX.Core.Exceptions;

    public class DORSANEXDriverIsNotActive: BusinessException
    {

        #region Constructors

        /// <summary>
        /// The message is fixed English text quoting the driver name, with no resource lookup.
        /// </summary>
        public DORSANEXDriverIsNotActive(string driverName)
            : base("Driver '" + driverName + "' is not active") { }

        #endregion
    }
}
