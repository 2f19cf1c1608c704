using Newtonsoft.Json;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Коэффициенты поворота 3D-модели.
    /// </summary>
    public class ThreeDimensionalModelRotation
    {
        /// <summary>
        /// Коэффициент поворота 3D-модели по оси X.
        /// </summary>
        [JsonProperty("x")]
        public Double X { get; set; }

        /// <summary>
        /// Коэффициент поворота 3D-модели по оси Y.
        /// </summary>
        [JsonProperty("y")]
        public Double Y { get; set; }

        /// <summary>
        /// Коэффициент поворота 3D-модели по оси Z.
        /// </summary>
        [JsonProperty("z")]
        public Double Z { get; set; }
    }
}
