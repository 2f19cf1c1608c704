using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Входящая модель 3D-модельки.
    /// </summary>
    public class ThreeDimensionalModelInputModel: IThreeDimensionalModelInputModel
    {
        /// <summary>
        /// Идентификатор 3D-модельки.
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// Наименование 3D-модельки.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Описание.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Коэффициенты коррекции положения 3D-модели.
        /// </summary>
        public ThreeDimensionalModelCorrections Corrections { get; set; }

        /// <summary>
        /// Идентификатор исходного файла.
        /// </summary>
        public long OriginalModelFileId { get; set; }
        
        /// <summary>
        /// Имя файла.
        /// </summary>
        public string OriginalModelFileName { get; set; }

        /// <summary>
        /// Бинарные данные файла.
        /// </summary>
        public byte[] FileData { get; set; }

        /// <summary>
        /// Starts as an empty dictionary so that a missing field is never null.
        /// </summary>
        public Dictionary<string, object> ExtraFields { get; set; } = new Dictionary<string, object>();
    }
}
