/*
 * Disposable registry that opens single- or multi-instance counter categories by name and help
 * text, each as its own disposable scope.
 */
namespace Lanlafen.DORSANEX.Common.PerformanceCounters;

public interface IPerformanceCountersRegistry : System.IDisposable
{
  ISingleInstanceCategoryRegistrationScope RegisterSingleInstanceCategory(System.String catName, System.String catHelp);
  IMultiInstanceCategoryRegistrationScope RegisterMultiInstanceCategory(System.String catName, System.String catHelp);
}
