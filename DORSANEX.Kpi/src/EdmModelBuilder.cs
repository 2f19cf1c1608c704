/*
 * Registers the KPI service's OData model on a caller-supplied convention builder, first the
 * contract complex types and entity sets, then the unbound functions and actions. Build is the
 * only public entry point. Its two private helpers add their operations to the same builder
 * instance, so every registration ends up in one model. Functions receive their parameters in the
 * URL, while actions take theirs in the request body.
 */
#region using

using DORSANEX.Core.Odata.ModelFactory;
using DORSANEX.Kpi.Contracts;
using Microsoft.AspNet.OData.Builder;
using System.Collections.Generic;
using Lanlafen.Aldelin.Host.DORSANEX;

#endregion

namespace DORSANEX.Kpi;

/// <summary>
///   Builds OData-model for specific microservice.
/// </summary>
public class EdmModelBuilder : IOdataModelBuilder
{
  #region Implementation of IOdataModelBuilder

  /// <inheritdoc />
  public void Build(ODataConventionModelBuilder builder)
  {
    // The model's schema namespace is taken from the contracts namespace, so qualified type and
    // operation names share it.
    builder.Namespace = typeof(ValueDescription).Namespace;
    // Exposes property and parameter names in lower camel case, so a property DescriptionId
    // appears as descriptionId.
    builder.EnableLowerCamelCase();
    builder.AddComplexType(typeof(ValueDescription));
    builder.AddComplexType(typeof(BasicValueDescription));
    builder.AddComplexType(typeof(ValueMetadata));
    builder.AddComplexType(typeof(IdContainer));
    builder.AddComplexType(typeof(Period));
    builder.AddComplexType(typeof(AggregationRange));
    builder.AddComplexType(typeof(FunctionHint));
    builder.AddComplexType(typeof(ReportTaskOptions));
    builder.AddComplexType(typeof(Dictionary<string, string>));
    builder.EntitySet<Contracts.Configuration>("Configurations");
    builder.EntitySet<ConfigurationSummary>("ConfigurationSummaries");
    builder.EntitySet<Value>("Values");
    builder.EntitySet<Interval>("Intervals");
    builder.EntitySet<Storage>("Storages");
    builder.EntitySet<StorageOperation>("StorageOperation");
    builder.EntitySet<Contracts.LogMessage>("LogMessages");
    AddTotalValueFunctions(builder);
    AddDiagnosticFunctions(builder);
    builder.Function("GetRunningOperations").Returns<long[]>();
    builder.Function("GetAvailableFunctions").Returns<FunctionHint[]>();
  }

  private void AddTotalValueFunctions(ODataConventionModelBuilder builder)
  {
    var intervals = builder.Function("GetIntervalsFor");
    intervals.Parameter<long>("descriptionId");
    intervals.Parameter<long>("equipmentId");
    intervals.Parameter<string>("period");
    intervals.ReturnsCollection<Interval>();

    // Both operations get the same parameter list and TotalValue collection result; only their
    // names differ.
    AddValuesRequest(builder, "GetGrandTotalValues");
    AddValuesRequest(builder, "GetTotalValues");
  }

  /// <summary>
  /// Registered as an action, so the two collections are sent in the request body; tagId is
  /// nullable and therefore accepts null.
  /// </summary>
  private static void AddValuesRequest(ODataConventionModelBuilder builder, string name)
  {
    var attributes = builder.Action(name);
    attributes.CollectionParameter<long>("descriptionIds");
    attributes.CollectionParameter<string>("aggregationRange");
    attributes.Parameter<long?>("tagId");
    attributes.ReturnsCollection<TotalValue>();
  }

  private void AddDiagnosticFunctions(ODataConventionModelBuilder builder)
  {
    builder.Action("SetLogLevel")
           .Parameter<string>("logLevel");
  }

  #endregion
}
