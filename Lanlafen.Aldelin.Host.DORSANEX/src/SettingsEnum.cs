/*
 * Defines a fixed set of setting keys and the text each key carries when serialized with
 * Newtonsoft.Json. The StringEnumConverter on the type makes the serializer write a member as a
 * string. Because every member also has an EnumMember attribute, that string is the attribute's
 * Value, not the member's name, and reading JSON maps the string back to the member. The numeric
 * values run without gaps from 0 to 151, so there are 152 members. Members that share a name
 * prefix form blocks of related keys. Any stored or compared key therefore depends on three things
 * per member: its C# name, its number and its Value string.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// The converter is attached to the enum type itself, so every Newtonsoft.Json serialization of
    /// a SettingsEnum emits the Value string without any per-property attribute. System.Text.Json
    /// does not read this Newtonsoft attribute and by default writes the same value as its number,
    /// so JSON from the two serializers will not match.
    /// </summary>
    [Newtonsoft.Json.JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
    public enum SettingsEnum
    {
      /// <summary>
      /// Renaming a member leaves its JSON unchanged, because only the Value string is written.
      /// Editing the Value instead stops previously stored JSON that used the old string from
      /// mapping back to this member. If two members shared one Value, reading could not tell them
      /// apart, so each new member needs its own string as well as the next free number.
      /// </summary>
      [System.Runtime.Serialization.EnumMember(Value = "5BBCFCB5-B213-4024-AD98-915D84363CCE")]
      IntegrationImportTrackTasks = 0,
      [System.Runtime.Serialization.EnumMember(Value = "1D1B971A-F3FF-4CD6-9347-30F4A6921287")]
      IntegrationImportBuildAnswersForExternalRequests = 1,
      [System.Runtime.Serialization.EnumMember(Value = "D620F900-9842-4071-AD9B-E109BB92F471")]
      IntegrationImportFileSystemTaskFolder = 2,
      /// <summary>
      /// Members 3 to 7 form the In block of five keys: IsEnabled, HostName, UserName, Password and
      /// QueueName. Unlike the outgoing blocks that follow, it has no ExchangeName, RoutingKey or
      /// IsPersistent key. Code that walks blocks by a fixed member count therefore cannot treat
      /// this block like the others.
      /// </summary>
      [System.Runtime.Serialization.EnumMember(Value = "587E4923-0BD4-45F4-9162-55D82A313E30")]
      IntegrationImportRabbitMQInIsEnabled = 3,
      [System.Runtime.Serialization.EnumMember(Value = "858541E1-22EE-4CE7-A6AD-FB4F7D229F68")]
      IntegrationImportRabbitMQInHostName = 4,
      [System.Runtime.Serialization.EnumMember(Value = "41AA6554-B42B-494C-9AD8-256EF75D0A33")]
      IntegrationImportRabbitMQInUserName = 5,
      [System.Runtime.Serialization.EnumMember(Value = "90E6930B-0C45-4562-8570-CD311BB35220")]
      IntegrationImportRabbitMQInPassword = 6,
      [System.Runtime.Serialization.EnumMember(Value = "1D36B19B-64B2-44E1-85D7-3E229C5AD169")]
      IntegrationImportRabbitMQInQueueName = 7,
      /// <summary>
      /// The Out block, 8 to 14, has seven keys in a fixed order: IsEnabled, HostName, UserName,
      /// Password, ExchangeName, RoutingKey, IsPersistent. The Done block (15 to 21) and the Error
      /// block (22 to 28) repeat this order, so each key sits at the same offset from its block's
      /// IsEnabled. For example, RoutingKey is IsEnabled plus 5 in every block: 8+5=13, 15+5=20,
      /// 22+5=27.
      /// </summary>
      [System.Runtime.Serialization.EnumMember(Value = "19BEE9DC-671E-4791-B365-6611C0721E32")]
      IntegrationImportRabbitMQOutIsEnabled = 8,
      [System.Runtime.Serialization.EnumMember(Value = "0ADA55F3-052C-4823-A3CB-0A54F4044F14")]
      IntegrationImportRabbitMQOutHostName = 9,
      [System.Runtime.Serialization.EnumMember(Value = "D1C2495E-91BE-4E7A-A5F5-8EBAABA87E34")]
      IntegrationImportRabbitMQOutUserName = 10,
      [System.Runtime.Serialization.EnumMember(Value = "EE676122-7748-4DE8-8EA0-76228C24BA7D")]
      IntegrationImportRabbitMQOutPassword = 11,
      [System.Runtime.Serialization.EnumMember(Value = "05D9CE06-1DBB-4632-8F7C-CB86A9B047FB")]
      IntegrationImportRabbitMQOutExchangeName = 12,
      [System.Runtime.Serialization.EnumMember(Value = "BB341F15-3DA3-44AC-8356-1BBB2B3FF75D")]
      IntegrationImportRabbitMQOutRoutingKey = 13,
      [System.Runtime.Serialization.EnumMember(Value = "BFF38354-8067-4D3A-A54C-03CC8B4DBA11")]
      IntegrationImportRabbitMQOutIsPersistent = 14,
      /// <summary>
      /// The Done block, 15 to 21, follows the seven-key layout of the Out block; only the numbers
      /// and Value strings differ.
      /// </summary>
      [System.Runtime.Serialization.EnumMember(Value = "A3E7508A-A778-43D2-8376-EEE202F6CE63")]
      IntegrationImportRabbitMQDoneIsEnabled = 15,
      [System.Runtime.Serialization.EnumMember(Value = "6C5759F5-3939-48D3-8E35-EAC59D21DA34")]
      IntegrationImportRabbitMQDoneHostName = 16,
      [System.Runtime.Serialization.EnumMember(Value = "99C423DC-4240-43ED-9EED-9691154BB257")]
      IntegrationImportRabbitMQDoneUserName = 17,
      [System.Runtime.Serialization.EnumMember(Value = "B51204B0-411C-4BF5-B6D5-BB159E474130")]
      IntegrationImportRabbitMQDonePassword = 18,
      [System.Runtime.Serialization.EnumMember(Value = "957F5F2C-4D4A-4DE7-935C-56038F09D286")]
      IntegrationImportRabbitMQDoneExchangeName = 19,
      [System.Runtime.Serialization.EnumMember(Value = "F09B9D08-6747-40B9-963D-5484170FE263")]
      IntegrationImportRabbitMQDoneRoutingKey = 20,
      [System.Runtime.Serialization.EnumMember(Value = "5581E1A3-D0CA-49C8-AE72-75A38C1C4C15")]
      IntegrationImportRabbitMQDoneIsPersistent = 21,
      /// <summary>
      /// The Error block, 22 to 28, ends the import keys; the export keys begin at 29, with no gap.
      /// </summary>
      [System.Runtime.Serialization.EnumMember(Value = "90D46FF4-1169-45A1-9950-F61038DACA32")]
      IntegrationImportRabbitMQErrorIsEnabled = 22,
      [System.Runtime.Serialization.EnumMember(Value = "FAB6E9E3-1A05-4223-82F0-3F80FF9EBA97")]
      IntegrationImportRabbitMQErrorHostName = 23,
      [System.Runtime.Serialization.EnumMember(Value = "5071D727-5439-4F3E-835A-922BB440CA4B")]
      IntegrationImportRabbitMQErrorUserName = 24,
      [System.Runtime.Serialization.EnumMember(Value = "6C19AC8F-0CD4-4FB6-B842-2EE2B2A1E7DF")]
      IntegrationImportRabbitMQErrorPassword = 25,
      [System.Runtime.Serialization.EnumMember(Value = "84B75880-FA41-49E3-BDC1-ADC5D3959F1D")]
      IntegrationImportRabbitMQErrorExchangeName = 26,
      [System.Runtime.Serialization.EnumMember(Value = "52156F1D-5A33-443A-A789-ED2394E9104E")]
      IntegrationImportRabbitMQErrorRoutingKey = 27,
      [System.Runtime.Serialization.EnumMember(Value = "A7A68142-4D30-4E7F-97C7-13BBA27F9B24")]
      IntegrationImportRabbitMQErrorIsPersistent = 28,
      /// <summary>
      /// The export keys, 29 to 38, start with a path key at 29 and two keys for a separate export
      /// variant at 30 and 31. A seven-key block in the Out layout follows at 32 to 38, so its
      /// RoutingKey is 32+5=37.
      /// </summary>
      [System.Runtime.Serialization.EnumMember(Value = "8BF66AEF-3B56-4516-9643-B194954BF730")]
      IntegrationExportExportPath = 29,
      [System.Runtime.Serialization.EnumMember(Value = "3D3E4DAB-6462-491A-94BA-FAE768C03F49")]
      IntegrationExportRenishawExportRenishaw = 30,
      [System.Runtime.Serialization.EnumMember(Value = "19203CDB-5D99-4E00-B0F6-A7B4CD4085D6")]
      IntegrationExportRenishawRenishawExportPath = 31,
      [System.Runtime.Serialization.EnumMember(Value = "CCB85D24-636D-4A9E-9FBF-4BF7809A8111")]
      IntegrationExportRabbitIsEnabled = 32,
      [System.Runtime.Serialization.EnumMember(Value = "13C63100-2797-4A20-91D6-B17342E426EF")]
      IntegrationExportRabbitHostName = 33,
      [System.Runtime.Serialization.EnumMember(Value = "BE1D8DCC-E08C-4FA5-B6CF-698BDA242FD7")]
      IntegrationExportRabbitUserName = 34,
      [System.Runtime.Serialization.EnumMember(Value = "D16124DB-0F7C-4CE2-B6A8-C65CD629B0D8")]
      IntegrationExportRabbitPassword = 35,
      [System.Runtime.Serialization.EnumMember(Value = "0BED5657-104B-4E44-A723-50884CC3A907")]
      IntegrationExportRabbitExchangeName = 36,
      [System.Runtime.Serialization.EnumMember(Value = "C80CB6D5-790F-4D4B-9398-0D41E7CE2E0A")]
      IntegrationExportRabbitRoutingKey = 37,
      [System.Runtime.Serialization.EnumMember(Value = "D16DF083-ACC2-458E-8E08-81C98094E8DE")]
      IntegrationExportRabbitIsPersistent = 38,
      /// <summary>
      /// The downtime export keys open with a toggle at 39 and a path at 40. Their seven-key block
      /// therefore starts at 41, not 40, and its IsPersistent lands on 41+6=47.
      /// </summary>
      [System.Runtime.Serialization.EnumMember(Value = "9878BD56-75EE-4405-A14A-DBD30B15D5BD")]
      IntegrationDowntimeExportExportDowntime = 39,
      [System.Runtime.Serialization.EnumMember(Value = "2872DC52-F472-415E-85C0-1450761C0C58")]
      IntegrationDowntimeExportPath = 40,
      [System.Runtime.Serialization.EnumMember(Value = "84E6CA6E-A6A3-4DFB-9C9E-1A7F5113A875")]
      IntegrationDowntimeExportRabbitMQIsEnabled = 41,
      [System.Runtime.Serialization.EnumMember(Value = "321F9DB3-D1E2-4018-9B3B-80471191F983")]
      IntegrationDowntimeExportRabbitMQHostName = 42,
      [System.Runtime.Serialization.EnumMember(Value = "CDC29DE5-96E1-415C-827C-24116358F33D")]
      IntegrationDowntimeExportRabbitMQUserName = 43,
      [System.Runtime.Serialization.EnumMember(Value = "5A836328-B29F-4F03-A0E5-D66510BEC77E")]
      IntegrationDowntimeExportRabbitMQPassword = 44,
      [System.Runtime.Serialization.EnumMember(Value = "3CA97C9A-0829-45F0-9D6F-7FB8966DE03D")]
      IntegrationDowntimeExportRabbitMQExchangeName = 45,
      [System.Runtime.Serialization.EnumMember(Value = "E835FC58-892C-4AD0-9945-9AE1A2C1F49D")]
      IntegrationDowntimeExportRabbitMQRoutingKey = 46,
      [System.Runtime.Serialization.EnumMember(Value = "9000FD56-D66D-46BD-A69B-DC0DE603A743")]
      IntegrationDowntimeExportRabbitMQIsPersistent = 47,
      /// <summary>
      /// The job export keys, 48 to 63, begin with a folder key at 48 and eight event keys from 49
      /// to 56. The seven-key block comes last, at 57 to 63.
      /// </summary>
      [System.Runtime.Serialization.EnumMember(Value = "A63DDA9F-92F4-4CCC-849D-30AD8103AF4B")]
      IntegrationJobExportFolder = 48,
      [System.Runtime.Serialization.EnumMember(Value = "846A4F12-FA26-4C72-8C4A-845318DD6B23")]
      IntegrationJobExportStart = 49,
      [System.Runtime.Serialization.EnumMember(Value = "4B36E847-3260-4D28-A486-001791529577")]
      IntegrationJobExportEnd = 50,
      [System.Runtime.Serialization.EnumMember(Value = "F0B5A881-CB5C-4BD1-99FE-D6CF56114D06")]
      IntegrationJobExportDetail = 51,
      [System.Runtime.Serialization.EnumMember(Value = "DB9886A4-8F74-47F1-8E7E-200D0995C764")]
      IntegrationJobExportConfirmProduction = 52,
      [System.Runtime.Serialization.EnumMember(Value = "780980FA-F189-4256-A309-58B3F843A1D9")]
      IntegrationJobExportOvertime = 53,
      [System.Runtime.Serialization.EnumMember(Value = "81EAC487-9188-4CD0-B45B-2D00B6FAC935")]
      IntegrationJobExportSuspendInfo = 54,
      [System.Runtime.Serialization.EnumMember(Value = "130A5523-2793-4528-ACB7-1927788650AA")]
      IntegrationJobExportPostpone = 55,
      [System.Runtime.Serialization.EnumMember(Value = "6FBA0EDD-7439-4BF3-ABB4-E77742D54260")]
      IntegrationJobExportRemove = 56,
      [System.Runtime.Serialization.EnumMember(Value = "744F88D9-C91C-4335-8368-EA205B7D6960")]
      IntegrationJobExportRabbitMQIsEnabled = 57,
      [System.Runtime.Serialization.EnumMember(Value = "93CAFA54-EFA8-49B5-878B-073DB271D047")]
      IntegrationJobExportRabbitMQHostName = 58,
      [System.Runtime.Serialization.EnumMember(Value = "0C9940BF-6BDB-4AEF-A1A7-A44EFC6B4B74")]
      IntegrationJobExportRabbitMQUserName = 59,
      [System.Runtime.Serialization.EnumMember(Value = "EFA9644E-82FD-4815-A05A-AED4F9623D52")]
      IntegrationJobExportRabbitMQPassword = 60,
      [System.Runtime.Serialization.EnumMember(Value = "D4AF356C-E7AB-4A50-93C2-DD31AF8327F1")]
      IntegrationJobExportRabbitMQExchangeName = 61,
      [System.Runtime.Serialization.EnumMember(Value = "F158E2AA-695C-4C6F-91E3-2742A844C753")]
      IntegrationJobExportRabbitMQRoutingKey = 62,
      [System.Runtime.Serialization.EnumMember(Value = "6AFD6173-CF8D-46D1-AE91-DD4E7CA6A8C7")]
      IntegrationJobExportRabbitMQIsPersistent = 63,
      /// <summary>
      /// The ticket export keys, 64 to 80, put their parts in a different order from job export.
      /// The folder key is at 64, the seven-key block is at 65 to 71, and nine event keys follow at
      /// 72 to 80. Code that assumes event keys come before the block, as they do for jobs, would
      /// read the wrong numbers here.
      /// </summary>
      [System.Runtime.Serialization.EnumMember(Value = "F336C1A9-DCCE-464D-A47D-4ACBF9E7A28F")]
      IntegrationTicketExportFolder = 64,
      [System.Runtime.Serialization.EnumMember(Value = "A66A1F30-CD70-4E1B-8B24-794B231A731B")]
      IntegrationTicketExportRabbitMQIsEnabled = 65,
      [System.Runtime.Serialization.EnumMember(Value = "00140155-138B-46E0-937B-DCE7F80E1DD0")]
      IntegrationTicketExportRabbitMQHostName = 66,
      [System.Runtime.Serialization.EnumMember(Value = "CF128A77-7451-4868-AE70-8195A0B1F8B4")]
      IntegrationTicketExportRabbitMQUserName = 67,
      [System.Runtime.Serialization.EnumMember(Value = "8ED20DA5-7BD1-414A-8AA7-FE82818035A1")]
      IntegrationTicketExportRabbitMQPassword = 68,
      [System.Runtime.Serialization.EnumMember(Value = "9C671D12-3A53-415B-BC25-477D5FCFD415")]
      IntegrationTicketExportRabbitMQExchangeName = 69,
      [System.Runtime.Serialization.EnumMember(Value = "14616058-F0E9-4F74-899B-93452427D49F")]
      IntegrationTicketExportRabbitMQRoutingKey = 70,
      [System.Runtime.Serialization.EnumMember(Value = "1485261F-6FAA-4EA4-AD6A-CBD1376216C4")]
      IntegrationTicketExportRabbitMQIsPersistent = 71,
      [System.Runtime.Serialization.EnumMember(Value = "FACC6D69-E5FC-4C4A-984D-CB81374740AA")]
      IntegrationTicketExportCreate = 72,
      [System.Runtime.Serialization.EnumMember(Value = "0104BA2A-2F15-4FED-ADC1-005428B6CD2A")]
      IntegrationTicketExportStart = 73,
      [System.Runtime.Serialization.EnumMember(Value = "78D6EF3D-BEC0-4738-B91B-EF3AFB32396A")]
      IntegrationTicketExportComplete = 74,
      [System.Runtime.Serialization.EnumMember(Value = "C2E285B2-D15B-462F-9FCC-93E9D19E8FCD")]
      IntegrationTicketExportCancel = 75,
      [System.Runtime.Serialization.EnumMember(Value = "89D0FC0C-A00B-4B45-B3A4-DBA708255C1D")]
      IntegrationTicketExportAssign = 76,
      [System.Runtime.Serialization.EnumMember(Value = "1089F410-B7DF-4201-904C-1F11AD26B0A0")]
      IntegrationTicketExportAssignAccept = 77,
      [System.Runtime.Serialization.EnumMember(Value = "D1570881-F31F-4C4F-ACDF-3AE1AD44D7CC")]
      IntegrationTicketExportAssignRefuse = 78,
      [System.Runtime.Serialization.EnumMember(Value = "B9096BD2-0FA0-400A-9FE6-47AF14581267")]
      IntegrationTicketExportCompleteAccept = 79,
      [System.Runtime.Serialization.EnumMember(Value = "C9B9E6B4-2DC1-4B76-964D-EFFC4CD2549B")]
      IntegrationTicketExportCompleteRefuse = 80,
      /// <summary>
      /// From 81 onward, no member carries the Integration prefix. The remaining keys mostly stand
      /// alone, or come in small runs that share a name part, rather than in fixed-size blocks.
      /// </summary>
      [System.Runtime.Serialization.EnumMember(Value = "EF9919CA-A48C-424D-BD28-177482457EDB")]
      IndicatorsFileStoreDaysLimit = 81,
      [System.Runtime.Serialization.EnumMember(Value = "14C97E4E-BFA6-4AD1-9C5D-51A170E9774F")]
      IndicatorsIndicatorLogFolder = 82,
      /// <summary>
      /// The four ReasonFiltration keys, 83 to 86, are consecutive, so a range check from 83 to 86
      /// covers exactly these four.
      /// </summary>
      [System.Runtime.Serialization.EnumMember(Value = "EBD212D7-37AC-47EA-ABC6-E23E9F1899E3")]
      DowntimeReasonFiltration = 83,
      [System.Runtime.Serialization.EnumMember(Value = "41532684-6F29-4BF1-909A-B082C1AD05D9")]
      OvertimeReasonFiltration = 84,
      [System.Runtime.Serialization.EnumMember(Value = "4A8188DC-5D93-4101-A9FC-3099727D7EA2")]
      OperationRunSuspendReasonFiltration = 85,
      [System.Runtime.Serialization.EnumMember(Value = "DD0D48DB-BD84-489F-81EE-4841F84C14CD")]
      UnderproductionReasonFiltration = 86,
      [System.Runtime.Serialization.EnumMember(Value = "9CFA7AD3-173B-4B02-BCA1-7132A4E07A99")]
      VibrationDataFolder = 87,
      [System.Runtime.Serialization.EnumMember(Value = "E3B1040F-3AA5-4121-AFEA-D05F83295BA2")]
      MediaFileFolder = 88,
      /// <summary>
      /// Overtime keys 89 to 92 are consecutive, but OperatorMustSplitJobOvertime sits apart at
      /// 101, so a number range of 89 to 92 does not include it.
      /// </summary>
      [System.Runtime.Serialization.EnumMember(Value = "2651CEBB-512E-4DC8-A9D5-E103CE625881")]
      OvertimeByOperator = 89,
      [System.Runtime.Serialization.EnumMember(Value = "3085EE90-F836-40E7-A07D-93FA573EDCED")]
      OvertimePercent = 90,
      [System.Runtime.Serialization.EnumMember(Value = "75B1BA2B-A7F6-4466-8E59-8470F411AD2A")]
      OvertimeDuration = 91,
      [System.Runtime.Serialization.EnumMember(Value = "07A11BFB-55A3-4F4F-9875-B76A9F0D459E")]
      OvertimeCondition = 92,
      /// <summary>
      /// The output keys, 93 to 99, mix three allow or require flags on output with keys on
      /// underproduction and overproduction. Only the member names separate them; the enum gives
      /// them no grouping.
      /// </summary>
      [System.Runtime.Serialization.EnumMember(Value = "165BC07C-1F0F-4F31-9BFC-237793016389")]
      AllowOutputInOperator = 93,
      [System.Runtime.Serialization.EnumMember(Value = "D878D260-5241-45CB-A57A-CFEC68DCEF97")]
      AllowUnknownOutput = 94,
      [System.Runtime.Serialization.EnumMember(Value = "7488B7C9-0255-4B75-8754-AE4A4C6E2E8B")]
      RequireCommentForAcceptedOutput = 95,
      [System.Runtime.Serialization.EnumMember(Value = "0DEAC740-930A-4200-932F-29A3327F06B5")]
      RequireCommentForUnknownOutput = 96,
      [System.Runtime.Serialization.EnumMember(Value = "E04C4D4A-3498-4C56-AEAE-F399741D6A18")]
      RequireCommentForRejectedOutput = 97,
      [System.Runtime.Serialization.EnumMember(Value = "31024A80-34DD-4981-91FB-8F9974003C9D")]
      RequireReasonWithUnderproduction = 98,
      [System.Runtime.Serialization.EnumMember(Value = "4737DF48-3686-4080-AAFF-BBCBF5AA7909")]
      OverproductionProhibition = 99,
      [System.Runtime.Serialization.EnumMember(Value = "EC07F268-15CB-4882-8D6D-8019E21F9D98")]
      UseComponentConsumption = 100,
      [System.Runtime.Serialization.EnumMember(Value = "F9C87EB3-4836-4912-BD9B-7E89872DF01A")]
      OperatorMustSplitJobOvertime = 101,
      /// <summary>
      /// The four LoadPeriodHours keys, 102 to 105, name hours in their identifiers. The enum
      /// itself stores no unit, default or range, so whatever reads the setting's value decides how
      /// to parse it.
      /// </summary>
      [System.Runtime.Serialization.EnumMember(Value = "C7120606-0817-4E0C-95B7-2D753DFBE27E")]
      OperatorJobsLoadPeriodHoursBefore = 102,
      [System.Runtime.Serialization.EnumMember(Value = "483B3AFB-3EF8-41AF-875D-41D04657A8B8")]
      OperatorJobsLoadPeriodHoursAfter = 103,
      [System.Runtime.Serialization.EnumMember(Value = "80D6C491-2B0A-4F54-8929-DE11FC0B0957")]
      JobsLoadPeriodHoursForForeman = 104,
      [System.Runtime.Serialization.EnumMember(Value = "BB896220-399D-4BD5-8FDA-2A53D86831B9")]
      JobsLoadPeriodHoursForMaintenance = 105,
      [System.Runtime.Serialization.EnumMember(Value = "952FB5F3-8D51-4986-8304-061A5F28FAE6")]
      OperatorAllowClassificationOfDowntimeByPeriod = 106,
      [System.Runtime.Serialization.EnumMember(Value = "5EF4D66E-7391-47F6-9482-738872145BEB")]
      ForemanAllowClassificationOfDowntimeByPeriod = 107,
      [System.Runtime.Serialization.EnumMember(Value = "9CC9308B-D832-495F-91F1-8C85B1B4FA64")]
      ShowSkippedJobsInOperator = 108,
      [System.Runtime.Serialization.EnumMember(Value = "04DAB956-2214-4100-A7ED-DBFD0DC11E94")]
      OperatorMustOpenPersonalShift = 109,
      [System.Runtime.Serialization.EnumMember(Value = "345FBE7F-D9FE-4A14-A09A-226DEFADFABF")]
      OperatorCanMoveJobs = 110,
      [System.Runtime.Serialization.EnumMember(Value = "1DD05E29-437F-4F1A-82A1-AC1989D19192")]
      ShowOperatorDowntimesCountInBottomPanel = 111,
      /// <summary>
      /// The audit keys, 112 to 129, come as three six-key blocks. Each block is a Save key
      /// followed by five queue keys in the In block's layout: IsEnabled, HostName, UserName,
      /// Password, QueueName. Each block starts six after the previous one (112, 118, 124), so
      /// QueueName is the start plus 5: 117, 123, 129.
      /// </summary>
      [System.Runtime.Serialization.EnumMember(Value = "56B58B43-67A2-4CDC-A790-F546DD545A2B")]
      AuditSettingsUserActionsSave = 112,
      [System.Runtime.Serialization.EnumMember(Value = "059F105A-5CC5-4530-B699-8F3CC34053EC")]
      AuditSettingsUserActionsRabbitQueueSettingsIsEnabled = 113,
      [System.Runtime.Serialization.EnumMember(Value = "3A270D68-365A-4A20-9979-B122C7272CCF")]
      AuditSettingsUserActionsRabbitQueueSettingsHostName = 114,
      [System.Runtime.Serialization.EnumMember(Value = "46EDE8D0-AFF1-495A-8D01-DD27E82A9B14")]
      AuditSettingsUserActionsRabbitQueueSettingsUserName = 115,
      [System.Runtime.Serialization.EnumMember(Value = "29BADB12-D892-4597-9589-678B19469472")]
      AuditSettingsUserActionsRabbitQueueSettingsPassword = 116,
      [System.Runtime.Serialization.EnumMember(Value = "8850DE6D-7794-424D-B103-F63C4F288FB0")]
      AuditSettingsUserActionsRabbitQueueSettingsQueueName = 117,
      [System.Runtime.Serialization.EnumMember(Value = "C4099146-5C06-4AF4-B80E-F9F1E2C0A23C")]
      AuditSettingsUserSessionsSave = 118,
      [System.Runtime.Serialization.EnumMember(Value = "EFB3B1F4-7FDC-423A-9FA8-84FF8BCA52C4")]
      AuditSettingsUserSessionsRabbitQueueSettingsIsEnabled = 119,
      [System.Runtime.Serialization.EnumMember(Value = "86534396-0A4A-40ED-8B3A-A20805257CA8")]
      AuditSettingsUserSessionsRabbitQueueSettingsHostName = 120,
      [System.Runtime.Serialization.EnumMember(Value = "F64C2375-9022-4EC6-B97F-A9788EDCA45B")]
      AuditSettingsUserSessionsRabbitQueueSettingsUserName = 121,
      [System.Runtime.Serialization.EnumMember(Value = "2E59C67E-13B8-434F-ABA3-6C6E0A897FDA")]
      AuditSettingsUserSessionsRabbitQueueSettingsPassword = 122,
      [System.Runtime.Serialization.EnumMember(Value = "CB2E5E58-8ACA-46A5-BFD6-7898F1630998")]
      AuditSettingsUserSessionsRabbitQueueSettingsQueueName = 123,
      [System.Runtime.Serialization.EnumMember(Value = "315E254E-0FA4-4FCF-9C50-832E5CBAD696")]
      AuditSettingsSecurityAuditSave = 124,
      [System.Runtime.Serialization.EnumMember(Value = "77A397AF-800B-4008-841D-82664997EE9A")]
      AuditSettingsSecurityAuditRabbitQueueSettingsIsEnabled = 125,
      [System.Runtime.Serialization.EnumMember(Value = "6330CD24-362F-4D0D-AE4D-D5A371CA3905")]
      AuditSettingsSecurityAuditRabbitQueueSettingsHostName = 126,
      [System.Runtime.Serialization.EnumMember(Value = "B3B49C6A-F7E3-4D8E-90B9-F86C4C10B91B")]
      AuditSettingsSecurityAuditRabbitQueueSettingsUserName = 127,
      [System.Runtime.Serialization.EnumMember(Value = "E328FA69-64F3-4E7C-B7CE-49EBA2643E9F")]
      AuditSettingsSecurityAuditRabbitQueueSettingsPassword = 128,
      [System.Runtime.Serialization.EnumMember(Value = "EB86DEA7-D82E-48C6-9743-7B00C409A28A")]
      AuditSettingsSecurityAuditRabbitQueueSettingsQueueName = 129,
      /// <summary>
      /// Only 130 and 131 carry the SystemSettings prefix, and only 133 carries ReportSettings.
      /// Member 132, between them, has neither prefix.
      /// </summary>
      [System.Runtime.Serialization.EnumMember(Value = "4835675D-81EE-4C89-9B4F-8F4298A47F7F")]
      SystemSettingsDorsanexUrl = 130,
      [System.Runtime.Serialization.EnumMember(Value = "D9977149-1DF0-4FED-ACF5-198504433FC7")]
      SystemSettingsDateTimeLocale = 131,
      [System.Runtime.Serialization.EnumMember(Value = "6C605544-0831-47BF-B1CB-CB87CEB82321")]
      UseScheduleForCalculateJobDuration = 132,
      [System.Runtime.Serialization.EnumMember(Value = "F7B2FE2E-27BB-411E-B2E9-38B03A92896A")]
      ReportSettingsReportCommandTimeout = 133,
      /// <summary>
      /// The bottom panel visibility keys are grouped by role name: Operator 134 to 140, Foreman
      /// 141 to 146, Maintenance 147 and 148. ShowOperatorDowntimesCountInBottomPanel sits outside
      /// this run at 111, so an Operator range check of 134 to 140 misses it.
      /// </summary>
      [System.Runtime.Serialization.EnumMember(Value = "1981CD84-3EAF-4E4C-AC1C-17A5D469690D")]
      ShowOperatorWorkCentersInBottomPanel = 134,
      [System.Runtime.Serialization.EnumMember(Value = "26C2C431-4A37-4C58-ACE8-4E9DB3C3FD76")]
      ShowOperatorShiftDailyPlanInBottomPanel = 135,
      [System.Runtime.Serialization.EnumMember(Value = "2C6296DB-89C9-47A2-982F-6B510A62CD63")]
      ShowOperatorAllJobsInBottomPanel = 136,
      [System.Runtime.Serialization.EnumMember(Value = "F049FF8E-D692-4AD4-83A2-AF376C78A0B8")]
      ShowOperatorActiveJobsInBottomPanel = 137,
      [System.Runtime.Serialization.EnumMember(Value = "9FA87223-1EC3-4B5F-B947-93EA98F75F88")]
      ShowOperatorTicketsInBottomPanel = 138,
      [System.Runtime.Serialization.EnumMember(Value = "6EB24E45-A671-44AC-BD6F-50A77C6DD81B")]
      ShowOperatorDowntimesInBottomPanel = 139,
      [System.Runtime.Serialization.EnumMember(Value = "E99D9B2C-06B2-4CAE-AD84-80F8BBF4300B")]
      ShowOperatorIndicatorsInBottomPanel = 140,
      [System.Runtime.Serialization.EnumMember(Value = "0402216A-D41B-4C29-A9CB-395B2A3AB399")]
      ShowForemanWorkCentersInBottomPanel = 141,
      [System.Runtime.Serialization.EnumMember(Value = "C5D65F2C-5292-4A10-953F-A52299EECB39")]
      ShowForemanOperatorsInBottomPanel = 142,
      [System.Runtime.Serialization.EnumMember(Value = "5C2F600E-A4E4-418E-AD97-15D55F0E6AB5")]
      ShowForemanJobsInBottomPanel = 143,
      [System.Runtime.Serialization.EnumMember(Value = "8E0F7525-8451-44D3-91C4-C7535C61DE31")]
      ShowForemanTicketsInBottomPanel = 144,
      [System.Runtime.Serialization.EnumMember(Value = "83195073-10D4-4677-A1DE-D3B57E9150AF")]
      ShowForemanDowntimesInBottomPanel = 145,
      [System.Runtime.Serialization.EnumMember(Value = "05514EF4-564D-4D14-924D-BC60E290CBD7")]
      ShowForemanRequestsInBottomPanel = 146,
      [System.Runtime.Serialization.EnumMember(Value = "CFBF8132-AD56-4954-9BC9-1261BFD51DB1")]
      ShowMaintenanceJobsInBottomPanel = 147,
      [System.Runtime.Serialization.EnumMember(Value = "8CB574F6-4579-4AC8-BF50-762C3D6F60EA")]
      ShowMaintenanceTicketsInBottomPanel = 148,
      /// <summary>
      /// There is one default-tab key per role, at 149 to 151, in the same Operator, Foreman,
      /// Maintenance order as the visibility keys above.
      /// </summary>
      [System.Runtime.Serialization.EnumMember(Value = "A4A4EF7E-43C5-40BA-ABAC-A737FE0723F3")]
      OperatorDefaultBottomPanelTab = 149,
      [System.Runtime.Serialization.EnumMember(Value = "F96BD94A-EF3F-40C4-B672-47385F18E675")]
      ForemanDefaultBottomPanelTab = 150,
      /// <summary>
      /// This is the last member, 151, and it has no trailing comma. A key appended after it would
      /// take 152 and needs a comma added to this line.
      /// </summary>
      [System.Runtime.Serialization.EnumMember(Value = "F6329464-7037-44C0-8B12-8B31219C6836")]
      MaintenanceDefaultBottomPanelTab = 151
    }
}
