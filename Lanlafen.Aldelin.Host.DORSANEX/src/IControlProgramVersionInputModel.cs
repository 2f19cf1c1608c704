using DORSANEX.Core.Contracts;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Input for a control program version, with links to parameter sets and subprograms given by
    /// id.
    /// </summary>
    public interface IControlProgramVersionInputModel : IIdContainer, IExtraFieldsModel
    {
        /// <summary> Номер версии. </summary>
        int VersionNumber { get; set; }

        /// <summary> Описание версии. </summary>
        string VersionDescription { get; set; }

        /// <summary> Количество проходов обработки. </summary>
        int NumberOfProducts { get; set; }
        
        /// <summary> Наименование загружаемого файла. </summary>
        string FileName { get; set; }
        
        /// <summary> Формат загружаемого файла. </summary>
        FileFormat FileFormat { get; set; }

        /// <summary> Вырезки. </summary>
        long[] ParameterSets { get; set; }

        /// <summary> Связанные вырезки подпрограмм. </summary>
        ControlProgramVersionLinkToSubprogramInputModel[] LinkedSubprograms { get; set; }
    }
}
