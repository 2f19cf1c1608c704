
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// View-model для представления 3D-модельки.
    /// </summary>
    public class ThreeDimensionalModelViewModel: ThreeDimensionalModelBaseViewModel
    {
        /// <summary>
        /// Коэффициенты коррекции положения 3D-модели.
        /// </summary>
        public ThreeDimensionalModelCorrections Corrections { get; set; }

        /// <summary>
        /// Исходный файл 3D-модельки.
        /// </summary>
        public ThreeDimensionalModelFile OriginalModelFile { get; set; }
    }
}
