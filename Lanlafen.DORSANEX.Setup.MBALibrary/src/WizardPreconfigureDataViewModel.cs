/*
 * Wizard page with three check boxes for seeding a new host database with predefined data.
 * PreconfigureOptions turns the boxes into template flags, and Apply stores those flags as a byte
 * on the host model before running the base Apply. The page is disabled unless the host is
 * configurable and uses a new database.
 */
namespace Lanlafen.DORSANEX.Setup.MBALibrary
{
    public class WizardPreconfigureDataViewModel : WizardViewModelBase
    {
        private bool preconfigureEnterprise;

        private bool preconfigureProductive;

        private bool preconfigureUsers;

        public override string StepTitle => Strings.Str_PreconfigureData_Page_Name;

        public override string ShortTitle => Strings.Str_PreconfigureData_Page_Name;

        public override bool IsDisabled => !Wizard.model.Host.IsConfigurable || !Wizard.model.Host.IsNewDatabase;

        public bool PreconfigureEnterprise
        {
            get => preconfigureEnterprise;
            set
            {
                if (preconfigureEnterprise!= value)
                {
                    preconfigureEnterprise = value;
                    OnPropertyChanged(nameof(PreconfigureEnterprise));
                }
            }
        }

        public bool PreconfigureProductive
        {
            get => preconfigureProductive;
            set
            {
                if (preconfigureProductive != value)
                {
                    preconfigureProductive = value;
                    OnPropertyChanged(nameof(PreconfigureProductive));
                }
            }
        }

        public bool PreconfigureUsers
        {
            get => preconfigureUsers;
            set
            {
                if (preconfigureUsers!= value)
                {
                    preconfigureUsers = value;
                    OnPropertyChanged(nameof(PreconfigureUsers));
                }
            }
        }

        /// <summary>
        /// Productive and Users count only when Enterprise is checked. Enterprise alone gives
        /// EnterpriseStructPath, Enterprise plus Users gives EnterpriseStructPath | UsersPath, and
        /// Users without Enterprise gives None.
        /// </summary>
        public PredefinedTemplateType PreconfigureOptions
        {
            get
            {
                var option = PredefinedTemplateType.None;

                if (preconfigureEnterprise)
                    option |= PredefinedTemplateType.EnterpriseStructPath;

                if (preconfigureEnterprise && preconfigureProductive)
                    option |= PredefinedTemplateType.ProductivePath;

                if (preconfigureEnterprise && preconfigureUsers)
                    option |= PredefinedTemplateType.UsersPath;

                return option;
            }
        }

        public override bool Apply()
        {
            // The options are stored before base.Apply runs, so they stay on the model even if the
            // base returns false. The cast to byte keeps only the low eight bits, so every flag
            // must fit there to be kept.
            Wizard.model.Host.DatabasePreconfigureOptions = (byte)PreconfigureOptions;
            return base.Apply();
        }

        public WizardPreconfigureDataViewModel(WizardViewModel wizard)
            : base(wizard)
        {
        }
    }
}
