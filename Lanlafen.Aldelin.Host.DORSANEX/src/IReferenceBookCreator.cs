namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// This service is responsible for updating reference book fields.
/// </summary>
public interface IReferenceBookCreator
{
  /// <summary>
  /// Creates new reference book entity.
  /// </summary>
  /// <param name="fields">Reference book fields.</param>
  /// <returns>Created reference book entity.</returns>
  public ReferenceBookBase CreateReferenceBookEntity(List<ReferenceBookRecordFieldModel> fields);

  /// <summary>
  /// Creates copy of edited reference book entity.
  /// </summary>
  /// <param name="referenceBookRecordModel">Reference book fields.</param>
  /// <returns>Updated reference book entity</returns>
  public ReferenceBookBase GetUpdatedReferenceBookEntity(ReferenceBookRecordModel referenceBookRecordModel);
}
