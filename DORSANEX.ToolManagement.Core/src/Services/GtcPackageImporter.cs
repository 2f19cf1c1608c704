/*
 * Imports a GTC package stream into the tool catalogue. The package is opened, its raw bytes are
 * stored as a file, and a PhotoKit tool type is created that points at that file. Each tool in the
 * package becomes a tool type component built by CreateToolTypeComponent, which copies the item's
 * name, description and class code, attaches matching product pictures and family drawings, and
 * stores the item's property values. Ordinary tools are processed first and the assembly tool
 * last, so images already attached to ordinary components can be withheld from the assembly
 * component. Any exception along the way is logged and rethrown as GtcPackageIsBadException.
 */
using DORSANEX.Core.DO.Repository;
using DORSANEX.ToolManagement.Dto;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DORSANEX.StepFile.Parser;
using DORSANEX.ToolManagement.Core.Exceptions;
using DORSANEX.Core.Services;
using Tool = DORSANEX.StepFile.Parser.Tool;

namespace DORSANEX.ToolManagement.Core.Services
{
    /// <summary>
    /// Holds only injected services; all state of an import lives in local variables of Import and
    /// CreateToolTypeComponent.
    /// </summary>
    public class GtcPackageImporter
    {
        private readonly FileService fileService;
        private readonly ToolTypeComponentService toolTypeComponentService;
        private readonly IRepositoryBase<ToolType, ToolType> toolTypeRep;
        private readonly IRepositoryBase<ToolTypeComponent, ToolTypeComponent> toolTypeComponentRep;
        private readonly IRepositoryBase<ToolTypeComponentProperty, ToolTypeComponentProperty> toolTypeComponentPropertyRep;
        private readonly IDateTimeOffsetProvider dateTimeOffsetProvider;
        private readonly ILogger<GtcPackageImporter> logger;

        public GtcPackageImporter(FileService fileService,
                                  ToolTypeComponentService toolTypeComponentService,
                                  IRepositoryBase<ToolType, ToolType> toolTypeRep,
                                  IRepositoryBase<ToolTypeComponent, ToolTypeComponent> toolTypeComponentRep,
                                  IRepositoryBase<ToolTypeComponentProperty, ToolTypeComponentProperty> toolTypeComponentPropertyRep,
                                  IDateTimeOffsetProvider dateTimeOffsetProvider,
                                  ILogger<GtcPackageImporter> logger)
        {
            this.fileService = fileService;
            this.toolTypeComponentService = toolTypeComponentService;
            this.toolTypeRep = toolTypeRep;
            this.toolTypeComponentRep = toolTypeComponentRep;
            this.toolTypeComponentPropertyRep = toolTypeComponentPropertyRep;
            this.dateTimeOffsetProvider = dateTimeOffsetProvider;
            this.logger = logger;
        }

        /// <summary>
        /// Creates one component for the tool named name under toolTypeId and returns the reloaded
        /// component together with the ids of the images it attached. The name must match an ITEM
        /// identifier in the tool's data section and a product_id in the package assortment; each
        /// First call throws when no match exists, and Import turns that into
        /// GtcPackageIsBadException. Images whose id is in excludeImages are skipped, and null
        /// excludes none.
        /// </summary>
        private (ToolTypeComponent, IList<string>) CreateToolTypeComponent(Models.GtcPackageDescription gtcPackageDescription, 
                                                                        Tool tool,
                                                                        string name, 
                                                                        Models.GtcPackage gtcPackage, 
                                                                        long toolTypeId,
                                                                        int order,
                                                                        IList<string> excludeImages = null)
        {
            logger.LogDebug("Creating tool type component {0}", name);
            // Only the first DataSection of the tool is consulted; every entity lookup below
            // searches it.
            var dataSection = (DataSection)tool.Sections.First(x => x is DataSection);

            var item = dataSection.Entities.OfType<ITEM>().First(x => x.Identifier == name);
            // Left lazy, so the filters on pictures and drawings enumerate it again for each
            // candidate image.
            var externalFiles = dataSection.Entities
                                           .OfType<EXTERNAL_FILE_ID_AND_LOCATION>()
                                           .Select(x => x.ExternalId)
                                           .Where(x => excludeImages == null || !excludeImages.Contains(x));

            // The definition is the one whose item version points back to item; properties are
            // later matched against this definition's Id, not the item's.
            var itemDefinition = dataSection.Entities.OfType<ITEM_DEFINITION>().First(x => x.ItemVersion.AssociatedItemId == item.Id);

            // The component is saved first because the Id on the returned entity is needed to
            // attach files and properties. Code comes from the assortment entry whose product_id
            // equals name.
            var componentCreated = toolTypeComponentRep.Add(new() {
                ToolTypeId = toolTypeId,
                DisplayName = item.Name.PrimaryLanguageString.Contents,
                Description = item.Description.PrimaryLanguageString.Contents,
                Code = gtcPackageDescription.PackageAssortment.Items.First(x => x.product_id == name).gtc_generic_class_id,
                Order = order
            });

            // Only package pictures and drawings referenced by this tool's external file entries
            // are imported.
            var productPictures = gtcPackage
                                    .GetProductPictures()
                                    .Where(x => externalFiles.Contains(x));
            var familyDrawings = gtcPackage
                                    .GetProductFamilyDrawings()
                                    .Where(x => externalFiles.Contains(x));

            List<string> imagesProcesed = [];

            foreach (var id in productPictures)
            {
                logger.LogDebug("Import image {0}", id);
                var content = gtcPackage.ReadProductPicture(id);
                var mimeType = MimeTypes.GetMimeType(id);

                // Stored under the image id as file name, with the MIME type derived from that id.
                var file = fileService.GetOrCreate(content, id, mimeType);
                toolTypeComponentService.AddFileToComponent(componentCreated, file);
                // Recorded so Import can exclude this image from the assembly component.
                imagesProcesed.Add(id);
            }

            // Same steps as for pictures, but the content is read through the family drawing
            // accessor.
            foreach (var id in familyDrawings)
            {
                logger.LogDebug("Import image {0}", id);
                var content = gtcPackage.ReadProductFamilyDrawing(id);
                var mimeType = MimeTypes.GetMimeType(id);

                var file = fileService.GetOrCreate(content, id, mimeType);
                toolTypeComponentService.AddFileToComponent(componentCreated, file);
                imagesProcesed.Add(id);
            }

            logger.LogDebug("Importing properties");
            // Properties are the values of the PROPERTY_VALUE_ASSOCIATION entities that describe
            // itemDefinition.
            var properties = dataSection.Entities
                                        .OfType<PROPERTY_VALUE_ASSOCIATION>()
                                        .Where(x => x.DescribedElementId == itemDefinition.Id)
                                        .Select(x => x.DescribingPropertyValue);

            // Every property is mapped to an entity by the projection and materialized with
            // ToArray before the first one is saved.
            foreach (var settable in properties
                                    .Select(x =>
                                        {
                                            var property = x.Property;
                                            var propertyValue = x.PropertyValue;

                                            var toolTypeComponentProperty = new ToolTypeComponentProperty()
                                            {
                                                ToolTypeComponentId = componentCreated.Id
                                            };

                                            // BSU is filled for PLIB references and Symbol for
                                            // external library references; any other source leaves
                                            // both unset.
                                            if (property.PropertySource is PLIB_PROPERTY_REFERENCE pLIB_PROPERTY_REFERENCE)
                                            {
                                                toolTypeComponentProperty.BSU = pLIB_PROPERTY_REFERENCE.Code;
                                            }
                                            else if (property.PropertySource is EXTERNAL_LIBRARY_REFERENCE external)
                                            {
                                                toolTypeComponentProperty.Symbol = external.ExternalIdentifier;
                                            }
                                            toolTypeComponentProperty.DisplayName = propertyValue.ValueName;

                                            // Numeric values keep their unit name in Measure, or
                                            // null when the value has no unit component.
                                            if (propertyValue is NUMERICAL_VALUE numeric)
                                            {
                                                toolTypeComponentProperty.Value = numeric.ValueComponent;
                                                toolTypeComponentProperty.Measure = numeric.UnitComponent?.UnitName;
                                            }
                                            else if (propertyValue is STRING_VALUE stringValue)
                                            {
                                                toolTypeComponentProperty.Value = stringValue.ValueSpecificationString.PrimaryLanguageString.Contents;
                                            }
                                            else
                                            {
                                                // Other value types are still saved after this
                                                // warning, with Value left unset.
                                                logger.LogWarning("Not implemented property value type: {0}", propertyValue.GetType().Name);
                                            }

                                            return toolTypeComponentProperty;
                                        })
                                    .ToArray())
            {
                logger.LogDebug("Importing property {0}", settable.DisplayName);
                var toolTypeComponentProperty = toolTypeComponentPropertyRep.Add(settable);
            }
            logger.LogDebug("Importing properties end");

            // The component is read back by Id after its files and properties were added, instead
            // of returning the entity from Add.
            return (toolTypeComponentRep.Get(componentCreated.Id), imagesProcesed);
        }
        
        /// <summary>
        /// Stores the uploaded package bytes as a file and returns it. The stream must be seekable,
        /// since Position and Length are used; it is rewound so the copy starts at byte 0 whatever
        /// earlier reads left, and rewound again afterwards for later readers.
        /// </summary>
        private FileStorageWithoutData AddGtcPackage(Stream fileStream, string fileName)
        {
            fileStream.Position = 0;
            var fileBytes = new byte[fileStream.Length];
            fileStream
                .Read(fileBytes, 0, fileBytes.Length);
            var mimeType = MimeTypes.GetMimeType(fileName);
            var file = fileService.GetOrCreate(fileBytes, fileName, mimeType);
            fileStream.Position = 0;

            return file;
        }

        /// <summary>
        /// Public entry point; fileName supplies both the stored file name and its MIME type.
        /// </summary>
        public ToolType Import(Stream fileStream, string fileName)
        {
            try
            {
                logger.LogDebug("Begin import GTC package");
                logger.LogDebug("Opening GTC package");
                // The package parses the stream here, before AddGtcPackage rewinds it and copies
                // its bytes.
                var gtcPackage = new Models.GtcPackage(fileStream);
                logger.LogDebug("GTC package opened");

                var file = AddGtcPackage(fileStream, fileName);

                // The name starts as the short description of the first language entry in the
                // package metadata and may be replaced below.
                var toolType = toolTypeRep.Add(new()
                {
                    CreationDate = dateTimeOffsetProvider.Now,
                    Kind = ToolTypeKind.PhotoKit,
                    Name = gtcPackage.PackageDescription.PackageMetaData.language.First().short_description,
                    GtcPackageId = file.Id,
                });

                logger.LogDebug("Number of tools in package: {0}", gtcPackage.Tools.Count);
                List<ToolTypeComponent> toolTypeComponents = [];
                // Ordinary components are numbered from 1 in package order; for example, tools A
                // and B plus an assembly get orders 1, 2 and 0.
                var order = 1;
                var imagesProceesed = new List<string>();
                // The assembly tool is skipped here and handled afterwards, so the images taken by
                // the other tools are known when it is processed.
                foreach (var tool in gtcPackage.Tools.Where(x => x.Value != gtcPackage.AssemblyTool))
                {
                    var (toolTypeComponent, images) = CreateToolTypeComponent(gtcPackage.PackageDescription, tool.Value, tool.Key, gtcPackage, toolType.Id, order++);
                    toolTypeComponents.Add(toolTypeComponent);
                    imagesProceesed.AddRange(images);
                }

                var assembly = gtcPackage.Tools.FirstOrDefault(x => x.Value == gtcPackage.AssemblyTool);
                // When no entry matches, the default pair has a null Value, so a package without
                // an assembly is accepted.
                if (assembly.Value != null)
                {
                    // The assembly gets order 0 and excludes every image already attached to an
                    // ordinary component, so a shared image is attached only once.
                    var (toolTypeComponent, images) = CreateToolTypeComponent(gtcPackage.PackageDescription, assembly.Value, assembly.Key, gtcPackage, toolType.Id, 0, imagesProceesed);
                    toolTypeComponents.Add(toolTypeComponent);
                    imagesProceesed.AddRange(images);
                }

                // With a single component, for example one tool and no assembly, the tool type
                // takes that component's display name instead of the package description.
                if (toolTypeComponents.Count == 1)
                {
                    toolType.Name = toolTypeComponents.First().DisplayName;
                    toolTypeRep.Update(toolType);
                }

                // Read back by Id after all components were added, so the rename above is
                // included.
                var toolTypeCreated = toolTypeRep.Get(toolType.Id);

                logger.LogDebug("End import GTC package");

                return toolTypeCreated;
            }
            catch (Exception ex)
            {
                // Any failure, including a First call that finds no match, is logged with its
                // details; the caller only receives GtcPackageIsBadException.
                logger.LogError(ex, "Error importing GTC package");
                throw new GtcPackageIsBadException();
            }
        }
    }
}
