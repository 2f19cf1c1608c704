/*
 * Holds two view model shapes for a control program tag. The base class holds the id, code,
 * description and behaviour. The derived class adds an extra fields dictionary that starts empty.
 */
using DORSANEX.Core.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ControlProgramMetaTagBaseViewModel : IIdContainer, IControlProgramMetaTagModel
    {        
        public long Id { get; set; }

        public string Code { get; set; }

        public string Description { get; set; }

        public MetatagBehaviour Behaviour { get; set; }
    }

    public class ControlProgramMetaTagViewModel: ControlProgramMetaTagBaseViewModel, IExtraFieldsModel
    {
        public System.Collections.Generic.Dictionary<string, object> ExtraFields { get; set; } = new();
    }
}
