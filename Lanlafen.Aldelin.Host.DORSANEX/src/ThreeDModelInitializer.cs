/*
 * Adds one 3D model reference book entry from an embedded resource, unless an entry with the fixed
 * name already exists.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using DORSANEX.Core.Localization;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [DataInitializer("ThreeDModel")]
    public class ThreeDModelInitializer : IDataInitializer
    {
        public void OnInitialize()
        {
            var modelName = "DORSANEX model";
            // Only the fixed name is matched, so this check and the name set below must stay
            // equal.
            if (Query.All<ReferenceBookOfThreeDModel>().Where(c => c.Name == modelName).Any())
                return;
            var assembly = Assembly.GetExecutingAssembly();
            var resourseName = $"DorsanexModel.dae";
            byte[] fileBytes;
            var resName = "Lanlafen.Aldelin.Host.DORSANEX.Resources." + resourseName;
            using (Stream stream = assembly.GetManifestResourceStream(resName))
            {
                // A missing resource ends initialization quietly, with nothing created.
                if (stream == null)
                {
                    return;
                }
                // The buffer is sized from the stream's full length and filled from offset zero.
                fileBytes = new byte[stream.Length];
                stream.Read(fileBytes, 0, fileBytes.Length);
            }

            var file = new ThreeDModelFile(resourseName, fileBytes);
            // Name passes the text as both LanguageValuesModel arguments, while Description passes
            // it as the first argument and null as the second.
            new ReferenceBookOfThreeDModel(file)
                .SetLocalizableField(x => x.Name, new LanguageValuesModel(modelName, modelName))
                .SetLocalizableField(x => x.Description, new LanguageValuesModel(modelName, null));
        }

        public void OnStart()
        {
        }
    }
}
