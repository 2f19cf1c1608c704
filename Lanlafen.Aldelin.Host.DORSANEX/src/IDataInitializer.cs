/*
 * Declares two parameterless hooks, OnInitialize and OnStart, neither returning a value.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IDataInitializer
    {
        #region Public Methods

        void OnInitialize();

        void OnStart();

        #endregion
    }
}
