using Newtonsoft.Json;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Коэффициенты коррекции положения 3D-модели.
    /// </summary>
    public class ThreeDimensionalModelCorrections
    {
        /// <summary>
        /// Коэффициенты поворота 3D-модели.
        /// </summary>
        [JsonProperty("rotation")]
        public ThreeDimensionalModelRotation Rotation { get; set; }
    }
}
