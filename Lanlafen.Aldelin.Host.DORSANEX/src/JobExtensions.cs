using Lanlafen.DORSANEX.Host.Contracts;
using System.Linq;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Utility methods for <see cref="Job"/> model
    /// </summary>
    public static class JobExtensions
    {
        /// <summary>
        /// This returns true at the first source that has media, checked in this order: the job's
        /// own files, its non-preview document links, and then its technology stage.
        /// </summary>
        public static bool HasMedia(this Job job)
        {
            if (job.MediaFiles.Any())
            {
                return true;
            }

            // NC program (ControlProgram) links are ignored, so a job whose only links are NC
            // programs counts as having no media.
            if (job.DocumentLinks.Any(x => x.DocumentType != DocumentLinkType.ControlProgram))
            {
                return true;
            }

            // Without a technology stage, only the job's own media is counted.
            if (job.TechnologyStage != null)
            {
                // This assumes TechnologyVersion is set whenever the stage is set, because a null
                // version would throw here.
                if (job.TechnologyStage.TechnologyVersion.MediaFiles.Any())
                {
                    return true;
                }

                if (job.TechnologyStage.MediaFiles.Any())
                {
                    return true;
                }
                
                if (job.TechnologyStage.Operations.Any(x => x.MediaFiles.Any()))
                {
                    return true;
                }

            }

            return false;
        }
    }
}
