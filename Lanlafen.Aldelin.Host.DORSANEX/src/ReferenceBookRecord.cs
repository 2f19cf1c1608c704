/*
 * Shapes for a generic reference book record: a record holds its id, type name and a list of field
 * models, and each field model holds a name, caption, required flag, field type and value.
 */
using System.Collections.Generic;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ReferenceBookRecordFieldModel
{
	public string Name { get; set; }
	public string Caption { get; set; }
	public bool Required { get; set; }
	public FieldType FieldType { get; set; }
	public FieldTypeModel FieldTypeModel { get; set; }
	/// <summary>
	/// Typed as object so a single list can hold values of any field type.
	/// </summary>
	public object Value { get; set; }

	public ReferenceBookRecordFieldModel(string name, string caption, bool isRequired,FieldType fieldType, FieldTypeModel fieldTypeModel,object value)
	{
		Name = name;
		Caption = caption;
		Required = isRequired;
		FieldType = fieldType;
		FieldTypeModel = fieldTypeModel;
		Value = value;
	}

	public ReferenceBookRecordFieldModel()
	{
	}
}

public class ReferenceBookRecordModel
{
	public long Id { get; set; }
	public string ReferenceBookTypeName { get; set; }
	public List<ReferenceBookRecordFieldModel> Fields  { get; set; }
	public ReferenceBookRecordModel(long recordId, string typeName, List<ReferenceBookRecordFieldModel> fields)
	{
		Id = recordId;
		ReferenceBookTypeName = typeName;
		// The list reference is stored as given, so later changes to that list also show up in
		// Fields.
		Fields = fields;
	}

	public ReferenceBookRecordModel()
	{
	}
}
