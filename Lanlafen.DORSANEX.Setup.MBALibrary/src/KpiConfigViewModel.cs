namespace Lanlafen.DORSANEX.Setup.MBALibrary
{
    /// <summary>
    /// Configuration page for the KPI service. Its defaults are database DORSANEX.Kpi and port 5780. The
    /// short title is fixed text and is not localized.
    /// </summary>
    public class KpiConfigViewModel : ServiceWithDatabaseAndUserViewModel
    {
        public override string StepTitle {
            get { return Strings.Str_KpiStepTitle; }
        }

        public override string ShortTitle {
            get { return "KPI"; }
        }

        public override string DefaultDatabaseName {
            get { return @"DORSANEX.Kpi"; }
        }

        public override string StepDescription {
            get { return Strings.Str_KpiDescription; }
        }

        public override ushort DefaultPort {
            get { return 5780; }
        }

        public KpiConfigViewModel(WizardViewModel wizard, IModelWithAccountWebPortDb model)
            : base(wizard, model)
        {
        }
    }
}
