/*
 * Holds one metatag code, its value and behaviour, linked to the download program record it came
 * from. Every property, Id included, is publicly settable, and a public parameterless constructor
 * leaves them all at defaults.
 */
using DORSANEX.Core.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;

namespace DORSANEX.Adapter.Dto
{
    public class ProgramMetatagRecordDto : IIdContainer
    {
        public DownloadProgramRecordDto OwningProgramRecordDto { get; set; }
        public long Id { get; set; }
        public string Code { get; set; }
        public string Value { get; set; }
        public MetatagBehaviour Behaviour { get; set; }
        
        public ProgramMetatagRecordDto(string code, string value, MetatagBehaviour behaviour, DownloadProgramRecordDto owner)
        {
            Code = code;
            Value = value;
            OwningProgramRecordDto = owner;
            Behaviour = behaviour;
        }

        public ProgramMetatagRecordDto()
        {
        }
    }
}
