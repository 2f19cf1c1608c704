/*
 * Reacts to a newly added downloaded program record by parsing metatags out of its program text
 * and filling a command that links the program to control program, product and technology
 * references. Each parsed metatag is stored as a program metatag record, and metatags with a
 * behaviour set tags and version ids on the command. If no NcProgram metatag appears, the control
 * program name may instead be parsed from the text using the equipment's name format.
 */
using DORSANEX.Adapter.Dto;
using DORSANEX.Core.Pipeline.Messages;
using DORSANEX.Core.Repository;
using DORSANEX.Core.Repository.Commands;
using Microsoft.Extensions.Logging;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Lanlafen.DORSANEX.FileManager;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace DORSANEX.Adapter.Core.EventHandlers.Program.Metatags
{
    public class CreateMetatag : IMessageHandler<Add<DownloadProgramRecordDto>, AddMetatagToProgramRecordCommand>
   {

        private IRepository<ProgramMetatagRecordDto> programMetatagRepository;
        private IRepository<EquipmentDto> equipmentRepository;

        public Task<AddMetatagToProgramRecordCommand> HandleAsync(Add<DownloadProgramRecordDto> message)
        {
            var programRecord = new AddMetatagToProgramRecordCommand(message.Dto.ProcessingProgramRecord.Id);

            // The first equipment whose driver id matches is used.
            var equipment = equipmentRepository.Get().FirstOrDefault(e => e.DriverId == message.Dto.DriverId);

            // Returns a null command when no equipment matches or when the equipment's parse type
            // is anything but Ignore, so only Ignore equipment goes on.
            if (equipment is null || equipment.ParseNcDataType != Lanlafen.DORSANEX.Host.Contracts.ParseNcDataType.Ignore)
                return Task.FromResult((AddMetatagToProgramRecordCommand)null);

            // The program bytes are turned into text according to their format before parsing.
            var programText = DorsanexFileManager.GetHumanReadableText(message.Dto.ProgramData.Data, message.Dto.ProgramData.Format);

            // All reference tags are loaded once: their codes configure the parser, and each
            // parsed metatag's behaviour is looked up among them.
            var allMetatags = Query.All<ReferenceBookOfControlProgramTag>().ToArray();

            var parser = new MetatagParser(allMetatags.Select(x => x.Code).ToArray());

            var metatagModelList = parser.ParseMetatags(programText).ToArray();

            var changeProgramName = false;

            foreach (var parsedMetatag in metatagModelList)
            {
                // Single throws if a parsed code matches no reference tag or more than one.
                var metatag = allMetatags.Single(x => x.Code == parsedMetatag.Code);

                var programMetatagRecord = programMetatagRepository.Add(
                    new ProgramMetatagRecordDto(parsedMetatag.Code, parsedMetatag.Value, metatag.Behaviour, message.Dto));

                if (metatag.Behaviour != Lanlafen.DORSANEX.Host.Contracts.MetatagBehaviour.None)
                {
                    ProcessMetatagBehaviour(parsedMetatag.Value, metatag.Behaviour, programRecord);
                }
                programMetatagRepository.Update(programMetatagRecord);
                // Any NcProgram metatag suppresses the format-based name parsing below.
                if (programMetatagRecord.Behaviour == Lanlafen.DORSANEX.Host.Contracts.MetatagBehaviour.NcProgram)
                {
                    changeProgramName = true;
                }
            }
            // Name parsing runs only when no NcProgram metatag was found and the equipment's
            // format type is not DoNotParse.
            if (!changeProgramName && equipment.NcSystemNameFormatType!= Lanlafen.DORSANEX.Host.Contracts.NcSystemNameFormatType.DoNotParse)
            {
                FillProgramSystemName(programText, programRecord, equipment.NcSystemNameFormatType, parser);
            }
            return Task.FromResult(programRecord);
        }

        /// <summary>
        /// On a successful parse, the tag gets the trimmed name, but the reference lookup compares
        /// against the untrimmed name; the version id is that reference's active version, or null.
        /// A failed parse leaves the command unchanged.
        /// </summary>
        private void FillProgramSystemName(string programText, AddMetatagToProgramRecordCommand programRecord, Lanlafen.DORSANEX.Host.Contracts.NcSystemNameFormatType formatType, MetatagParser parser)
        {
            if (parser.TryParseCpSystemName(programText, formatType, out var cpSystemName))
            {

                programRecord.ControlProgramTag = cpSystemName.Trim();


                var cpRef = Query.All<ReferenceBookOfControlPrograms>().SingleOrDefault(x => x.Name == cpSystemName);
                programRecord.ProgramVersionId = cpRef?.GetActiveVersion()?.Id;

            }

        }

        /// <summary>
        /// A value such as Name#3 selects version 3 of the reference with that name, and a plain
        /// value selects its active version. An unknown name or version gives a null id, and a
        /// behaviour not listed leaves the command unchanged.
        /// </summary>
        private void ProcessMetatagBehaviour(string metatagValue, Lanlafen.DORSANEX.Host.Contracts.MetatagBehaviour behaviour, AddMetatagToProgramRecordCommand programRecord)
        {
            switch (behaviour)
            {
                case Lanlafen.DORSANEX.Host.Contracts.MetatagBehaviour.NcProgram:
                    // The tag keeps the full value, version suffix included, because it is set
                    // before the split.
                    programRecord.ControlProgramTag = metatagValue;

                    // Passing metatagValue as the out argument overwrites it with the bare name,
                    // which the lookup that follows then uses.
                    programRecord.ProgramVersionId = TryParseMetatagWithVersion(out metatagValue, out var version)
                        ? Query.All<ReferenceBookOfControlPrograms>().SingleOrDefault(x=> x.Name == metatagValue)?.Versions.SingleOrDefault(x=> x.VersionNumber == version)?.Id
                        : Query.All<ReferenceBookOfControlPrograms>().SingleOrDefault(x => x.Name == metatagValue)?.GetActiveVersion()?.Id;


                    break;
                case Lanlafen.DORSANEX.Host.Contracts.MetatagBehaviour.Product:
                    programRecord.ProductTag = metatagValue;

                    programRecord.ProductVersionId = TryParseMetatagWithVersion(out metatagValue, out var version1)
                        ? Query.All<ReferenceBookOfProducts>().SingleOrDefault(x => x.Code == metatagValue)?.Versions.SingleOrDefault(x=>x.VersionNumber==version1)?.Id
                        : Query.All<ReferenceBookOfProducts>().SingleOrDefault(x => x.Code == metatagValue)?.GetActiveVersion()?.Id;


                    break;
                case Lanlafen.DORSANEX.Host.Contracts.MetatagBehaviour.Technology:
                    programRecord.TechnologyTag = metatagValue;

                    programRecord.TechnologyVersionId = TryParseMetatagWithVersion(out metatagValue, out var version2)
                        ? Query.All<Technology>().SingleOrDefault(x => x.Name == metatagValue)?.Versions.SingleOrDefault(x => x.VersionNumber == version2)?.Id
                        : Query.All<Technology>().SingleOrDefault(x => x.Name == metatagValue)?.Versions.ToArray().SingleOrDefault(x => x.IsActive(DateTimeOffset.Now))?.Id;

                    break;
            }

            // Splits on # and drops empty parts. A#5 gives A and 5, and A#5#7 also gives A and 5.
            // A, A#x and #5 return the whole value with version 0.
            bool TryParseMetatagWithVersion(out string mainTag, out int versionNumber)
            {
                var parts = metatagValue.Split(new[] { "#" }, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length > 1 && int.TryParse(parts[1], out versionNumber))
                {
                    mainTag = parts[0];
                    return true;
                }
                versionNumber = 0;
                mainTag = metatagValue;
                return false;
            }
        }

        public CreateMetatag(IRepository<ProgramMetatagRecordDto> programMetatagRepository, IRepository<EquipmentDto> equipmentRepository)
        {

            this.programMetatagRepository = programMetatagRepository;
            this.equipmentRepository = equipmentRepository;
        }
    }

}
