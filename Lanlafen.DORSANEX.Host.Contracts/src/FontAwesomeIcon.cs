namespace Lanlafen.DORSANEX.Host.Contracts;

/// <summary>
/// Icons of the icon font the client shows. None has no icon; every other member names its icon
/// id by [IconId], the member name in lower case with a dash between words (an "O" word is the
/// outlined variant, as in "bell-o"), which AwesomeIconHelper turns into the "fa-id" and "fa fa-id"
/// classes.
/// </summary>
public enum FontAwesomeIcon
{
    None,

    [IconId("algorithm")]
    Algorithm,

    [IconId("analysis")]
    Analysis,

    [IconId("api-specifications")]
    ApiSpecifications,

    [IconId("archive")]
    Archive,

    [IconId("arm-foreman")]
    ArmForeman,

    [IconId("arm-maintenace")]
    ArmMaintenace,

    [IconId("arm-operator")]
    ArmOperator,

    [IconId("bell")]
    Bell,

    [IconId("bell-o")]
    BellO,

    [IconId("blank")]
    Blank,

    [IconId("bolt")]
    Bolt,

    [IconId("book")]
    Book,

    [IconId("building")]
    Building,

    [IconId("camera")]
    Camera,

    [IconId("certificate")]
    Certificate,

    [IconId("circle-o-notch")]
    CircleONotch,

    [IconId("clear-database")]
    ClearDatabase,

    [IconId("clipboard-pencil")]
    ClipboardPencil,

    [IconId("clock")]
    Clock,

    [IconId("clock-o")]
    ClockO,

    [IconId("cloud-download")]
    CloudDownload,

    [IconId("cog")]
    Cog,

    [IconId("cogs")]
    Cogs,

    [IconId("comment-o")]
    CommentO,

    [IconId("control-programs")]
    ControlPrograms,

    [IconId("cube")]
    Cube,

    [IconId("dashboard")]
    Dashboard,

    [IconId("download")]
    Download,

    [IconId("empty")]
    Empty,

    [IconId("envelope-o")]
    EnvelopeO,

    [IconId("excel")]
    Excel,

    [IconId("excel-report")]
    ExcelReport,

    [IconId("extra-fields")]
    ExtraFields,

    [IconId("eye-off")]
    EyeOff,

    [IconId("file")]
    File,

    [IconId("file-code-cnc")]
    FileCodeCnc,

    [IconId("file-import")]
    FileImport,

    [IconId("file-text-o")]
    FileTextO,

    [IconId("fire")]
    Fire,

    [IconId("flowchart")]
    Flowchart,

    [IconId("forklift")]
    Forklift,

    [IconId("fort")]
    Fort,

    [IconId("gavel")]
    Gavel,

    [IconId("hashtag")]
    Hashtag,

    [IconId("host")]
    Host,

    [IconId("inbox")]
    Inbox,

    [IconId("journals")]
    Journals,

    [IconId("keyboard2")]
    Keyboard2,

    [IconId("kpi")]
    Kpi,

    [IconId("langboard")]
    Langboard,

    [IconId("license")]
    License,

    [IconId("lightbulb-o")]
    LightbulbO,

    [IconId("list")]
    List,

    [IconId("maintenance")]
    Maintenance,

    [IconId("maxcdn")]
    MaxCdn,

    [IconId("messenger")]
    Messenger,

    [IconId("microservices")]
    Microservices,

    [IconId("module-vibration")]
    ModuleVibration,

    [IconId("monitoring")]
    Monitoring,

    [IconId("network")]
    Network,

    [IconId("notes")]
    Notes,

    [IconId("paper-plane")]
    PaperPlane,

    [IconId("personality-worker")]
    PersonalityWorker,

    [IconId("planning-jobs")]
    PlanningJobs,

    [IconId("products")]
    Products,

    [IconId("program-loader")]
    ProgramLoader,

    [IconId("reference-books")]
    ReferenceBooks,

    [IconId("screen-code")]
    ScreenCode,

    [IconId("server")]
    Server,

    [IconId("settings")]
    Settings,

    [IconId("signals")]
    Signals,

    [IconId("sitemap")]
    Sitemap,

    [IconId("sliders")]
    Sliders,

    [IconId("spinner")]
    Spinner,

    [IconId("spinner-cirlce-dotted")]
    SpinnerCirlceDotted,

    [IconId("swatch-book")]
    SwatchBook,

    [IconId("technology")]
    Technology,

    [IconId("telegram")]
    Telegram,

    [IconId("tickets-setup")]
    TicketsSetup,

    [IconId("tool-executor")]
    ToolExecutor,

    [IconId("university")]
    University,

    [IconId("usb")]
    Usb,

    [IconId("user")]
    User,

    [IconId("users")]
    Users,

    [IconId("video")]
    Video,
}
