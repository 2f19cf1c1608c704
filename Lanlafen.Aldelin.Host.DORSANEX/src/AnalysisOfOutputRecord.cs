/*
 * Flattens one production confirmation record into a row of output analysis. Equipment and
 * department come from the caller, with the equipment path stored as the department. Program,
 * completion status and product fields come from the record's program record, while the technology
 * version, the quantities and the start date come from the record itself. The constructor also
 * asks DownloadProgramRecordService for a check result on that program record and stores the
 * result's name.
 */
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class AnalysisOfOutputRecord
  {
    public string Department { get; set; }
    public string Equipment { get; set; }
    public string ControlProgram { get; set; }
    public string TechnologyVersionName { get; set; }
    public string CompletionStatusOfControlProgram { get; set; }
    public string ControlProgramAreEqual { get; set; }
    public string ProductCode { get; set; }
    public string ProductName { get; set; }
    public decimal AcceptedQuantity { get; set; }
    public decimal UnknownQuantity { get; set; }
    public decimal RejectedQuantity { get; set; }
    public decimal Quantity { get; set; }
    public DateTimeOffset ProductionDate { get; set; }

    public AnalysisOfOutputRecord() { }

    public AnalysisOfOutputRecord(string equipmentName, string equipmentPath, ProductionConfirmRecordModel recordModel)
    {
      Equipment = equipmentName;
      Department = equipmentPath;

      ControlProgram = recordModel.ProgramRecord?.MainProgram;
      CompletionStatusOfControlProgram = recordModel.ProgramRecord?.FinalStatus?.GetName();

      // Without a program record, the program, status, comparison and product fields all stay
      // null, but the quantities and date are still filled. The check needs the record's Id, so it
      // runs only inside this guard.
      if (recordModel.ProgramRecord != null)
      {
        var checkResult = DownloadProgramRecordService.GetProgramTextCheckResultByProcessingProgram(recordModel.ProgramRecord.Id);
        ControlProgramAreEqual = checkResult.GetName();
      }

      ProductCode = recordModel.ProgramRecord?.ProductCode;
      ProductName = recordModel.ProgramRecord?.ProductName;
      TechnologyVersionName = recordModel.TechnologyVersionName;
      AcceptedQuantity = recordModel.AcceptedQuantity;
      UnknownQuantity = recordModel.UnknownQuantity;
      RejectedQuantity = recordModel.RejectedQuantity;
      Quantity = recordModel.Quantity;
      ProductionDate = recordModel.StartDate;
    }
  }
}
