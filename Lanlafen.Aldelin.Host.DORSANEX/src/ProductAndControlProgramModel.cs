/*
 * Flattens a product, product version, control program, control program version, work center and
 * group into one row, and any of them may be null. The constructor first builds a composite string
 * key from the ids of the objects that are present. It then copies fields from each non-null
 * object in turn. Department is written by the product, then the control program, then the work
 * center, so a later source overwrites an earlier one. Fields of an absent object keep their
 * defaults: null, or zero for WorkCenterId and GroupId.
 */
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ProductAndControlProgramModel
    {
        /// <summary>
        /// Composite key produced by GetId. It is a string because it joins several ids.
        /// </summary>
        public string Id { get; set; }

        public long? ProductId { get; set; }
        public string ProductCode { get; set; }
        public string ProductName { get; set; }
        public string ProductCategory { get; set; }
        public string? ProductType { get; set; }
        public int? ProductVersionNumber { get; set; }
        public Status? ProductVersionStatus { get; set; }

        public long? ProductVersionId { get; set; }

        public long? ControlProgramId { get; set; }
        public string? ControlProgramName { get; set; }
        public string? ProgramType { get; set; }
        public string? ProgramProcessingType { get; set; }
        public string? ControlProgramCategory { get; set; }


        public long? VersionOfControlProgramId { get; set; }
        public int? VersionOfControlProgramNumber { get; set; }
        public int? NumberOfProducts { get; set; }
        public Status? VersionOfControlProgramStatus { get; set; }
        public string? FileName { get; set; }

        /// <summary>
        /// Not nullable, so without a control program version it stays at the enum's default value.
        /// </summary>
        public FileFormat FileFormat { get; set; }

        public long? ProgramVersionId { get; set; }

        public string? Department { get; set; }

        public string? WorkCenter { get; set; }
        public long WorkCenterId { get; set; }

        public string? Group { get; set; }
        public long GroupId { get; set; }
        public ProductAndControlProgramModel(ReferenceBookOfProducts? product, ProductVersion? productVersion,
                                             ReferenceBookOfControlPrograms? controlProgram, VersionOfControlProgram? controlProgramVersion, Equipment? workCenter, ReferenceBookOfGroupOfWorkingCenters? group)
        {
            // The key is built from the raw arguments before any field is copied.
            Id = GetId(product, productVersion, controlProgram, controlProgramVersion, workCenter, group);

            if (product != null)
            {
                ProductId = product.Id;
                ProductCode = product.Code;
                ProductName = product.Name;
                ProductCategory = product.Category;
                // A product's type and department are read only when they are present.
                if (product.Type is not null)
                {
                    ProductType = product.Type.Name;
                }
                if (product.Department is not null)
                {
                    Department = product.Department.Path;
                }
            }

            if (productVersion != null)
            {
                ProductVersionId = productVersion.Id;
                ProductVersionNumber = productVersion.VersionNumber;
                ProductVersionStatus = productVersion.VersionStatus;
            }

            if (controlProgram != null)
            {
                ControlProgramId = controlProgram.Id;
                ControlProgramName = controlProgram.Name;
                ProgramType = controlProgram.ProgramType.Name;
                ProgramProcessingType = controlProgram.ProcessingType.Name;
                ControlProgramCategory = controlProgram.Category;
                if (controlProgram.Department is not null)
                {
                    Department = controlProgram.Department.Path;
                }
            }

            if (controlProgramVersion != null)
            {
                VersionOfControlProgramId = controlProgramVersion.Id;
                VersionOfControlProgramNumber = controlProgramVersion.VersionNumber;
                NumberOfProducts = controlProgramVersion.NumberOfProducts;
                VersionOfControlProgramStatus = controlProgramVersion.VersionStatus;
                FileName = controlProgramVersion.FileName;
                FileFormat = controlProgramVersion.FileFormat;
                // ProgramVersionId repeats VersionOfControlProgramId, since both take the
                // version's id.
                ProgramVersionId = controlProgramVersion.Id;
            }

            if (workCenter != null)
            {
                WorkCenter = workCenter.Name;
                WorkCenterId = workCenter.Id;
                // Coming last, the work center's department path replaces any department set from
                // the product or the control program.
                Department = workCenter.Department.Path;
            }

            if (group != null)
            {
                Group = group.Name;
                GroupId = group.Id;
            }
        }

        /// <summary>
        /// Appends one object's id to the key, adding an underscore only when the key is not empty.
        /// A null object leaves the key unchanged, so absent parts are skipped instead of leaving
        /// empty slots.
        /// </summary>
        private static string GetId(string id, DORSANEXDomainObject? dorsanexDomainObject)
        {
            if (dorsanexDomainObject == null)
            {
                return id;
            }

            if (!string.IsNullOrEmpty(id))
            {
                id += "_";
            }

            id += dorsanexDomainObject.Id;
            return id;
        }

        public static string GetId(ReferenceBookOfProducts? product, ProductVersion? productVersion,
                                        ReferenceBookOfControlPrograms? controlProgram, VersionOfControlProgram? controlProgramVersion, Equipment? workCenter, ReferenceBookOfGroupOfWorkingCenters? group)
        {
            // The nested calls fold the six objects left to right in a fixed order. For example,
            // product 5, no product version, control program 12 and version 40 give "5_12_40". If
            // all six are null the result is an empty string.
            return GetId(GetId(GetId(GetId(GetId(GetId(string.Empty, product), productVersion), controlProgram), 
                                                                     controlProgramVersion), workCenter), group);
        }
    }
}
