/*
 * Flattens a control program version and an optional product version into web models, pairs them
 * in a combined model, and describes which sources and checks an upload comparison uses. The
 * combined model builds its two parts through the ControlProgramModel and ProductModel
 * constructors, putting empty models in place of missing sources.
 */
using System;
using System.Collections.Generic;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ControlProgramModel
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public long VersionId { get; set; }
        public string FileName { get; set; }
        public int Number { get; set; }
        public int NumberOfProducts { get; set; }
        public Status Status { get; set; }

        /// <summary>
        /// Takes Id and Name from the parent control program and the rest from the version.
        /// VersionId is the version's own Id, not the program's.
        /// </summary>
        public ControlProgramModel(VersionOfControlProgram version)
        {
            Id = version.ControlProgram.Id;
            Name = version.ControlProgram.Name;
            VersionId = version.Id;
            FileName = version.FileName;
            Number = version.VersionNumber;
            NumberOfProducts = version.NumberOfProducts;
            Status = version.VersionStatus;
        }

        public ControlProgramModel()
        {
        }
    }

    public class ControlProgramWithProductModel
    {
        public ControlProgramModel ControlProgram { get; set; }
        public ProductModel Product { get; set; }
        public long EquipmentId { get; set; }
        public string ProgramName { get; set; }
        public string ProgramText { get; set; }

        public ControlProgramWithProductModel(VersionOfControlProgram versionOfControlProgram, ProductVersion productVersion)
        {
            // A null source gives an empty model rather than a null property, so readers can go
            // straight to ControlProgram.Id or Product.Id. Those read as 0.
            ControlProgram = versionOfControlProgram is null ? new ControlProgramModel() : new ControlProgramModel(versionOfControlProgram);
            Product = productVersion is null ? new ProductModel() : new ProductModel(productVersion);
        }

        /// <summary>
        /// Unlike the two-argument constructor, a null version leaves ControlProgram null here.
        /// Product is always a fresh empty model.
        /// </summary>
        public ControlProgramWithProductModel(VersionOfControlProgram versionOfControlProgram)
        {
            if (versionOfControlProgram is not null)
            {
                ControlProgram = new ControlProgramModel(versionOfControlProgram);
            }

            Product = new ProductModel();
        }

        public ControlProgramWithProductModel()
        {
        }
    }

    public class ControlProgramUploadDataModel : ControlProgramUploadSameDataModelResult
    {
        public Guid Id { get; set; }
    }

    public class ControlProgramUploadSameDataModel
    {
        /// <summary>
        /// Empty arrays by default, so both lists can be enumerated without a null check when the
        /// client omits them.
        /// </summary>
        public IEnumerable<long> ControlPrograms { get; set; } = Array.Empty<long>();
        public IEnumerable<long> Subprograms { get; set; } = Array.Empty<long>();
    }

    public class ControlProgramUploadSameDataModelSettings
    {
        /// <summary>
        /// All three comparisons are on. This is a shared static instance, so a change made through
        /// it is seen by every caller that uses Default.
        /// </summary>
        internal static ControlProgramUploadSameDataModelSettings Default = new()
        {
            CheckSameName = true,
            CheckSameFileName = true,
            CheckSameFileBody = true,
        };
        public bool CheckSameName { get; set; }
        public bool CheckSameFileName { get; set; }
        public bool CheckSameFileBody { get; set; }

        /// <summary>
        /// Every flag defaults to true, so New() gives the same settings as Default but as a
        /// separate instance.
        /// </summary>
        internal static ControlProgramUploadSameDataModelSettings New(bool checkSameName = true, bool checkSameFileName = true, bool checkSameFileBody = true)
            => new()
            {
                CheckSameName = checkSameName,
                CheckSameFileName = checkSameFileName,
                CheckSameFileBody = checkSameFileBody,
            };
    }
}
