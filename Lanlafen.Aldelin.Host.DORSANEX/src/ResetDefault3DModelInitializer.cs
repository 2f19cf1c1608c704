using System.IO;
using System.Linq;
using System.Reflection;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [DataInitializer("ResetDefault3DModelInitializer-f6a3941e00be")]
    public class ResetDefault3DModelInitializer : IDataInitializer
    {
        public void OnInitialize()
        {
            var model = Query.All<ReferenceBookOfThreeDModel>()
                .Where(c => c.Name == "DORSANEX model")
                .FirstOrDefault();
            var nameModelFile = "DorsanexModel.dae";
            // Only the record named "DORSANEX model" is reset, and only while its file is still named
            // DorsanexModel.dae; a model whose file was replaced by another name keeps its data.
            if (model == null || nameModelFile != model.OriginalModelFile.FileName)return;
            
            // Corrections are cleared before the resource is read, so if the resource below is
            // missing, the model still loses its corrections but keeps its old file.
            model.Corrections = null;
            byte[] bytes;
            
            var assembly = Assembly.GetExecutingAssembly();
            // The resource name has to match the default namespace plus the folder of the embedded
            // file; a mismatch makes the stream null and the reset stops.
            string resourceName = "Lanlafen.Aldelin.Host.DORSANEX.Resources." + nameModelFile;

            using (Stream stream = assembly.GetManifestResourceStream(resourceName))
            {
                if (stream == null) return;
                bytes = new byte[stream.Length];
                stream.Read(bytes, 0, bytes.Length);
            }

            var oldFile = model.OriginalModelFile;
            // The new file is attached before the old one is removed, so the model never points at
            // a removed file.
            model.OriginalModelFile = new ThreeDModelFile(nameModelFile, bytes);
            oldFile.Remove();
        }

        public void OnStart()
        {
        }
    }
}
