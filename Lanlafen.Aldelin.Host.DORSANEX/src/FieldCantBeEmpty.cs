/*
 * Defines an internal, serializable exception for an empty field. It derives straight from
 * Exception rather than BusinessException.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using System;
    using Lanlafen.Aldelin.Host.Base;

    [Serializable]
    class FieldCantBeEmpty: Exception
    {

        #region Constructors

        public FieldCantBeEmpty(string fieldName)
            : base(ResourceManager.GetString("field0CantBeEmpty",fieldName))
        {
        }

        #endregion
    }
}
