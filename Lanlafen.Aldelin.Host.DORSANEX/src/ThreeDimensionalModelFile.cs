
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Исходный файл 3D-модели: имя файла с расширением и его содержимое.
    /// </summary>
    public class ThreeDimensionalModelFile
    {
        /// <summary>
        /// Идентификатор сущности файла.
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// Имя файла с расширением.
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// Содержимое файла.
        /// </summary>
        public byte[] FileData { get; set; }
    }
}
