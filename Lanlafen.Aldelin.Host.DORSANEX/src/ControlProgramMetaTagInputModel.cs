/*
 * Carries the input for writing a control program tag: the identifier, code, description and
 * behaviour, plus an extra fields dictionary that starts empty rather than null.
 */
using DORSANEX.Core.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ControlProgramMetaTagInputModel : IControlProgramMetaTagInputModel, IIdContainer, IExtraFieldsModel
    {
        public long Id { get; set; }

        public string Code { get; set; }

        public string Description { get; set; }

        public MetatagBehaviour Behaviour { get; set; }

        public System.Collections.Generic.Dictionary<string, object> ExtraFields { get; set; } = new();
    }
}
