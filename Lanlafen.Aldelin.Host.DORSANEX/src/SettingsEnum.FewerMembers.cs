using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// StringEnumConverter writes each member as its EnumMember value, so JSON carries the GUID
    /// string and not the member name. For example, IntegrationExportExportPath is written as
    /// "8BF66AEF-3B56-4516-9643-B194954BF730". A member can be renamed without changing the JSON,
    /// but changing a GUID makes values that were already written unreadable: a string that matches
    /// no member fails deserialization. Every GUID must stay unique, or two settings would map to
    /// the same key. The underlying integers are implicit and follow declaration order, so
    /// inserting a member shifts the number of every member after it wherever the numeric form is
    /// used. Groups such as the In, Out, Done and Error queue blocks share one comment text, so the
    /// member name, not the comment, tells them apart.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum SettingsEnum
    {
        #region Импорт

        /// <summary>
        /// Включить учет отслеживания заданий
        /// </summary>
        [EnumMember(Value = "5BBCFCB5-B213-4024-AD98-915D84363CCE")]
        IntegrationImportTrackTasks,

        /// <summary>
        /// Строить ответ для внешних заявок
        /// </summary>
        [EnumMember(Value = "1D1B971A-F3FF-4CD6-9347-30F4A6921287")]
        IntegrationImportBuildAnswersForExternalRequests,

        /// <summary>
        /// Путь к файлам обменов dps104
        /// </summary>
        [EnumMember(Value = "D620F900-9842-4071-AD9B-E109BB92F471")]
        IntegrationImportFileSystemTaskFolder,

        /// <summary>
        /// "Использовать интеграцию через RabbitMQ" на вкладке "Обмен через очередь сообщений" 
        /// </summary>
        [EnumMember(Value = "587E4923-0BD4-45F4-9162-55D82A313E30")]
        IntegrationImportRabbitMQInIsEnabled,

        /// <summary>
        /// IP адрес или имя машины, обеспечивающей работу сервера RabbitMQ
        /// </summary>
        [EnumMember(Value = "858541E1-22EE-4CE7-A6AD-FB4F7D229F68")]
        IntegrationImportRabbitMQInHostName,

        /// <summary>
        /// Пользователь для доступа к серверу RabbitMQ
        /// </summary>
        [EnumMember(Value = "41AA6554-B42B-494C-9AD8-256EF75D0A33")]
        IntegrationImportRabbitMQInUserName,

        /// <summary>
        /// Пароль для доступа к серверу RabbitMQ
        /// </summary>
        [EnumMember(Value = "90E6930B-0C45-4562-8570-CD311BB35220")]
        IntegrationImportRabbitMQInPassword,

        /// <summary>
        /// Имя очереди сообщений
        /// </summary>
        [EnumMember(Value = "1D36B19B-64B2-44E1-85D7-3E229C5AD169")]
        IntegrationImportRabbitMQInQueueName,

        /// <summary>
        /// "Использовать интеграцию через RabbitMQ" на вкладке "Обмен через очередь сообщений" 
        /// </summary>
        [EnumMember(Value = "19BEE9DC-671E-4791-B365-6611C0721E32")]
        IntegrationImportRabbitMQOutIsEnabled,

        /// <summary>
        /// IP адрес или имя машины, обеспечивающей работу сервера RabbitMQ
        /// </summary>
        [EnumMember(Value = "0ADA55F3-052C-4823-A3CB-0A54F4044F14")]
        IntegrationImportRabbitMQOutHostName,

        /// <summary>
        /// Пользователь для доступа к серверу RabbitMQ
        /// </summary>
        [EnumMember(Value = "D1C2495E-91BE-4E7A-A5F5-8EBAABA87E34")]
        IntegrationImportRabbitMQOutUserName,

        /// <summary>
        /// Пароль для доступа к серверу RabbitMQ
        /// </summary>
        [EnumMember(Value = "EE676122-7748-4DE8-8EA0-76228C24BA7D")]
        IntegrationImportRabbitMQOutPassword,

        /// <summary>
        /// Очередь сообщений служит для загрузки сообщения об обработке запроса
        /// </summary>
        [EnumMember(Value = "05D9CE06-1DBB-4632-8F7C-CB86A9B047FB")]
        IntegrationImportRabbitMQOutExchangeName,

        /// <summary>
        /// Очередь сообщений служит для загрузки сообщения об обработке запроса
        /// </summary>
        [EnumMember(Value = "BB341F15-3DA3-44AC-8356-1BBB2B3FF75D")]
        IntegrationImportRabbitMQOutRoutingKey,

        /// <summary>
        /// Очередь сообщений служит для загрузки сообщения об обработке запроса
        /// </summary>
        [EnumMember(Value = "BFF38354-8067-4D3A-A54C-03CC8B4DBA11")]
        IntegrationImportRabbitMQOutIsPersistent,

        /// <summary>
        /// "Использовать интеграцию через RabbitMQ" на вкладке "Обмен через очередь сообщений" 
        /// </summary>
        [EnumMember(Value = "A3E7508A-A778-43D2-8376-EEE202F6CE63")]
        IntegrationImportRabbitMQDoneIsEnabled,

        /// <summary>
        /// IP адрес или имя машины, обеспечивающей работу сервера RabbitMQ
        /// </summary>
        [EnumMember(Value = "6C5759F5-3939-48D3-8E35-EAC59D21DA34")]
        IntegrationImportRabbitMQDoneHostName,

        /// <summary>
        /// Пользователь для доступа к серверу RabbitMQ
        /// </summary>
        [EnumMember(Value = "99C423DC-4240-43ED-9EED-9691154BB257")]
        IntegrationImportRabbitMQDoneUserName,

        /// <summary>
        /// Пароль для доступа к серверу RabbitMQ
        /// </summary>
        [EnumMember(Value = "B51204B0-411C-4BF5-B6D5-BB159E474130")]
        IntegrationImportRabbitMQDonePassword,

        /// <summary>
        /// Очередь сообщений служит для загрузки сообщения о завершении запроса
        /// </summary>
        [EnumMember(Value = "957F5F2C-4D4A-4DE7-935C-56038F09D286")]
        IntegrationImportRabbitMQDoneExchangeName,

        /// <summary>
        /// Очередь сообщений служит для загрузки сообщения о завершении запроса
        /// </summary>
        [EnumMember(Value = "F09B9D08-6747-40B9-963D-5484170FE263")]
        IntegrationImportRabbitMQDoneRoutingKey,

        /// <summary>
        /// Очередь сообщений служит для загрузки сообщения о завершении запроса
        /// </summary>
        [EnumMember(Value = "5581E1A3-D0CA-49C8-AE72-75A38C1C4C15")]
        IntegrationImportRabbitMQDoneIsPersistent,

        /// <summary>
        /// "Использовать интеграцию через RabbitMQ" на вкладке "Обмен через очередь сообщений" 
        /// </summary>
        [EnumMember(Value = "90D46FF4-1169-45A1-9950-F61038DACA32")]
        IntegrationImportRabbitMQErrorIsEnabled,

        /// <summary>
        /// IP адрес или имя машины, обеспечивающей работу сервера RabbitMQ
        /// </summary>
        [EnumMember(Value = "FAB6E9E3-1A05-4223-82F0-3F80FF9EBA97")]
        IntegrationImportRabbitMQErrorHostName,

        /// <summary>
        /// Пользователь для доступа к серверу RabbitMQ
        /// </summary>
        [EnumMember(Value = "5071D727-5439-4F3E-835A-922BB440CA4B")]
        IntegrationImportRabbitMQErrorUserName,

        /// <summary>
        /// Пароль для доступа к серверу RabbitMQ
        /// </summary>
        [EnumMember(Value = "6C19AC8F-0CD4-4FB6-B842-2EE2B2A1E7DF")]
        IntegrationImportRabbitMQErrorPassword,

        /// <summary>
        /// Очередь сообщений служит для загрузки сообщения о завершении запроса
        /// </summary>
        [EnumMember(Value = "84B75880-FA41-49E3-BDC1-ADC5D3959F1D")]
        IntegrationImportRabbitMQErrorExchangeName,

        /// <summary>
        /// Очередь сообщений служит для загрузки сообщения о завершении запроса
        /// </summary>
        [EnumMember(Value = "52156F1D-5A33-443A-A789-ED2394E9104E")]
        IntegrationImportRabbitMQErrorRoutingKey,

        /// <summary>
        /// Очередь сообщений служит для загрузки сообщения о завершении запроса
        /// </summary>
        [EnumMember(Value = "A7A68142-4D30-4E7F-97C7-13BBA27F9B24")]
        IntegrationImportRabbitMQErrorIsPersistent,
        #endregion

        #region Экспорт

        /// <summary>
        /// Путь для экспорта
        /// </summary>
        [EnumMember(Value = "8BF66AEF-3B56-4516-9643-B194954BF730")]
        IntegrationExportExportPath,

        /// <summary>
        /// Экспортировать Renishaw
        /// </summary>
        [EnumMember(Value = "3D3E4DAB-6462-491A-94BA-FAE768C03F49")]
        IntegrationExportRenishawExportRenishaw,

        /// <summary>
        /// Папка для экспорта файлов Renishaw
        /// </summary>
        [EnumMember(Value = "19203CDB-5D99-4E00-B0F6-A7B4CD4085D6")]
        IntegrationExportRenishawRenishawExportPath,

        /// <summary>
        /// Включить вывод в очередь сообщений RabbitMQ
        /// </summary>
        [EnumMember(Value = "CCB85D24-636D-4A9E-9FBF-4BF7809A8111")]
        IntegrationExportRabbitIsEnabled,

        /// <summary>
        /// Хост RabbitMQ для экспорта
        /// </summary>
        [EnumMember(Value = "13C63100-2797-4A20-91D6-B17342E426EF")]
        IntegrationExportRabbitHostName,

        /// <summary>
        /// Пользователь RabbitMQ для экспорта
        /// </summary>
        [EnumMember(Value = "BE1D8DCC-E08C-4FA5-B6CF-698BDA242FD7")]
        IntegrationExportRabbitUserName,

        /// <summary>
        /// Пароль RabbitMQ для экспорта
        /// </summary>
        [EnumMember(Value = "D16124DB-0F7C-4CE2-B6A8-C65CD629B0D8")]
        IntegrationExportRabbitPassword,

        /// <summary>
        /// ExchangeName RabbitMQ для экспорта
        /// </summary>
        [EnumMember(Value = "0BED5657-104B-4E44-A723-50884CC3A907")]
        IntegrationExportRabbitExchangeName,

        /// <summary>
        /// Ключ маршрутизации RabbitMQ для экспорта
        /// </summary>
        [EnumMember(Value = "C80CB6D5-790F-4D4B-9398-0D41E7CE2E0A")]
        IntegrationExportRabbitRoutingKey,

        /// <summary>
        /// Сообщения очереди постоянны
        /// </summary>
        [EnumMember(Value = "D16DF083-ACC2-458E-8E08-81C98094E8DE")]
        IntegrationExportRabbitIsPersistent,

        /// <summary>
        /// Экспортировать простои
        /// </summary>
        [EnumMember(Value = "9878BD56-75EE-4405-A14A-DBD30B15D5BD")]
        IntegrationDowntimeExportExportDowntime,

        /// <summary>
        /// Папка для экспортирования Downtime
        /// </summary>
        [EnumMember(Value = "2872DC52-F472-415E-85C0-1450761C0C58")]
        IntegrationDowntimeExportPath,

        /// <summary>
        /// Включить вывод в очередь сообщений RabbitMQ
        /// </summary>
        [EnumMember(Value = "84E6CA6E-A6A3-4DFB-9C9E-1A7F5113A875")]
        IntegrationDowntimeExportRabbitMQIsEnabled,

        /// <summary>
        /// Хост RabbitMQ для экспорта
        /// </summary>
        [EnumMember(Value = "321F9DB3-D1E2-4018-9B3B-80471191F983")]
        IntegrationDowntimeExportRabbitMQHostName,

        /// <summary>
        /// Пользователь RabbitMQ для экспорта
        /// </summary>
        [EnumMember(Value = "CDC29DE5-96E1-415C-827C-24116358F33D")]
        IntegrationDowntimeExportRabbitMQUserName,

        /// <summary>
        /// Пароль RabbitMQ для экспорта
        /// </summary>
        [EnumMember(Value = "5A836328-B29F-4F03-A0E5-D66510BEC77E")]
        IntegrationDowntimeExportRabbitMQPassword,

        /// <summary>
        /// ExchangeName RabbitMQ для экспорта
        /// </summary>
        [EnumMember(Value = "3CA97C9A-0829-45F0-9D6F-7FB8966DE03D")]
        IntegrationDowntimeExportRabbitMQExchangeName,

        /// <summary>
        /// Ключ маршрутизации RabbitMQ для экспорта
        /// </summary>
        [EnumMember(Value = "E835FC58-892C-4AD0-9945-9AE1A2C1F49D")]
        IntegrationDowntimeExportRabbitMQRoutingKey,

        /// <summary>
        /// Сообщения очереди постоянны
        /// </summary>
        [EnumMember(Value = "9000FD56-D66D-46BD-A69B-DC0DE603A743")]
        IntegrationDowntimeExportRabbitMQIsPersistent,

        /// <summary>
        /// Папка содержащая файлы экcпорта
        /// </summary>
        [EnumMember(Value = "A63DDA9F-92F4-4CCC-849D-30AD8103AF4B")]
        IntegrationJobExportFolder,

        /// <summary>
        /// Экспортировать "Начало операции"
        /// </summary>
        [EnumMember(Value = "846A4F12-FA26-4C72-8C4A-845318DD6B23")]
        IntegrationJobExportStart,

        /// <summary>
        /// Экспортировать "Окончание операции"
        /// </summary>
        [EnumMember(Value = "4B36E847-3260-4D28-A486-001791529577")]
        IntegrationJobExportEnd,

        /// <summary>
        /// Экспортировать "Детализация партии"
        /// </summary>
        [EnumMember(Value = "F0B5A881-CB5C-4BD1-99FE-D6CF56114D06")]
        IntegrationJobExportDetail,

        /// <summary>
        /// Экспортировать "Подтверждение кол-ва годных и брака"
        /// </summary>
        [EnumMember(Value = "DB9886A4-8F74-47F1-8E7E-200D0995C764")]
        IntegrationJobExportConfirmProduction,

        /// <summary>
        /// Экспортировать "Сверхурочное время"
        /// </summary>
        [EnumMember(Value = "780980FA-F189-4256-A309-58B3F843A1D9")]
        IntegrationJobExportOvertime,

        /// <summary>
        /// Экспортировать "Приостановка операции"
        /// </summary>
        [EnumMember(Value = "81EAC487-9188-4CD0-B45B-2D00B6FAC935")]
        IntegrationJobExportSuspendInfo,

        /// <summary>
        /// Экспортировать "Отложить операцию"
        /// </summary>
        [EnumMember(Value = "130A5523-2793-4528-ACB7-1927788650AA")]
        IntegrationJobExportPostpone,

        /// <summary>
        /// Экспортировать "Снять операцию"
        /// </summary>
        [EnumMember(Value = "6FBA0EDD-7439-4BF3-ABB4-E77742D54260")]
        IntegrationJobExportRemove,

        /// <summary>
        /// "Включить вывод в очередь сообщений RabbitMQ"
        /// </summary>
        [EnumMember(Value = "744F88D9-C91C-4335-8368-EA205B7D6960")]
        IntegrationJobExportRabbitMQIsEnabled,

        /// <summary>
        /// "Хост RabbitMQ для экспорта"
        /// </summary>
        [EnumMember(Value = "93CAFA54-EFA8-49B5-878B-073DB271D047")]
        IntegrationJobExportRabbitMQHostName,

        /// <summary>
        /// "Пользователь RabbitMQ для экспорта"
        /// </summary>
        [EnumMember(Value = "0C9940BF-6BDB-4AEF-A1A7-A44EFC6B4B74")]
        IntegrationJobExportRabbitMQUserName,

        /// <summary>
        /// "Пароль RabbitMQ для экспорта"
        /// </summary>
        [EnumMember(Value = "EFA9644E-82FD-4815-A05A-AED4F9623D52")]
        IntegrationJobExportRabbitMQPassword,

        /// <summary>
        /// "ExchangeName RabbitMQ для экспорта"
        /// </summary>
        [EnumMember(Value = "D4AF356C-E7AB-4A50-93C2-DD31AF8327F1")]
        IntegrationJobExportRabbitMQExchangeName,

        /// <summary>
        /// "Ключ маршрутизации RabbitMQ для экспорта"
        /// </summary>
        [EnumMember(Value = "F158E2AA-695C-4C6F-91E3-2742A844C753")]
        IntegrationJobExportRabbitMQRoutingKey,

        /// <summary>
        /// "Сообщения очереди постоянны"
        /// </summary>
        [EnumMember(Value = "6AFD6173-CF8D-46D1-AE91-DD4E7CA6A8C7")]
        IntegrationJobExportRabbitMQIsPersistent,

        /// <summary>
        /// Папка с файлами экспорта
        /// </summary>
        [EnumMember(Value = "F336C1A9-DCCE-464D-A47D-4ACBF9E7A28F")]
        IntegrationTicketExportFolder,

        /// <summary>
        /// Включить вывод в очередь сообщений RabbitMQ
        /// </summary>
        [EnumMember(Value = "A66A1F30-CD70-4E1B-8B24-794B231A731B")]
        IntegrationTicketExportRabbitMQIsEnabled,

        /// <summary>
        /// Хост RabbitMQ для экспорта
        /// </summary>
        [EnumMember(Value = "00140155-138B-46E0-937B-DCE7F80E1DD0")]
        IntegrationTicketExportRabbitMQHostName,

        /// <summary>
        /// Пользователь RabbitMQ для экспорта
        /// </summary>
        [EnumMember(Value = "CF128A77-7451-4868-AE70-8195A0B1F8B4")]
        IntegrationTicketExportRabbitMQUserName,

        /// <summary>
        /// Пароль RabbitMQ для экспорта
        /// </summary>
        [EnumMember(Value = "8ED20DA5-7BD1-414A-8AA7-FE82818035A1")]
        IntegrationTicketExportRabbitMQPassword,

        /// <summary>
        /// ExchangeName RabbitMQ для экспорта
        /// </summary>
        [EnumMember(Value = "9C671D12-3A53-415B-BC25-477D5FCFD415")]
        IntegrationTicketExportRabbitMQExchangeName,

        /// <summary>
        /// Ключ маршрутизации RabbitMQ для экспорта
        /// </summary>
        [EnumMember(Value = "14616058-F0E9-4F74-899B-93452427D49F")]
        IntegrationTicketExportRabbitMQRoutingKey,

        /// <summary>
        /// Сообщения очереди постоянны
        /// </summary>
        [EnumMember(Value = "1485261F-6FAA-4EA4-AD6A-CBD1376216C4")]
        IntegrationTicketExportRabbitMQIsPersistent,

        /// <summary>
        /// Экспортировать создание
        /// </summary>
        [EnumMember(Value = "FACC6D69-E5FC-4C4A-984D-CB81374740AA")]
        IntegrationTicketExportCreate,

        /// <summary>
        /// Экспортировать начало работ
        /// </summary>
        [EnumMember(Value = "0104BA2A-2F15-4FED-ADC1-005428B6CD2A")]
        IntegrationTicketExportStart,

        /// <summary>
        /// Экспортировать завершение работ
        /// </summary>
        [EnumMember(Value = "78D6EF3D-BEC0-4738-B91B-EF3AFB32396A")]
        IntegrationTicketExportComplete,

        /// <summary>
        /// Экспортировать отмену
        /// </summary>
        [EnumMember(Value = "C2E285B2-D15B-462F-9FCC-93E9D19E8FCD")]
        IntegrationTicketExportCancel,

        /// <summary>
        /// Экспортировать назначение исполнителем
        /// </summary>
        [EnumMember(Value = "89D0FC0C-A00B-4B45-B3A4-DBA708255C1D")]
        IntegrationTicketExportAssign,

        /// <summary>
        /// Экспортировать принятие назначения отвественного
        /// </summary>
        [EnumMember(Value = "1089F410-B7DF-4201-904C-1F11AD26B0A0")]
        IntegrationTicketExportAssignAccept,

        /// <summary>
        /// Экспортировать отказ от назначения отвественного
        /// </summary>
        [EnumMember(Value = "D1570881-F31F-4C4F-ACDF-3AE1AD44D7CC")]
        IntegrationTicketExportAssignRefuse,

        /// <summary>
        /// Экспортировать принятие выполнения
        /// </summary>
        [EnumMember(Value = "B9096BD2-0FA0-400A-9FE6-47AF14581267")]
        IntegrationTicketExportCompleteAccept,

        /// <summary>
        /// Экспортировать отказ от выполнения работ
        /// </summary>
        [EnumMember(Value = "C9B9E6B4-2DC1-4B76-964D-EFFC4CD2549B")]
        IntegrationTicketExportCompleteRefuse,
        #endregion

        #region Показатели

        /// <summary>
        /// Сохранять данные в логах, не старше чем (дни)
        /// </summary>
        [EnumMember(Value = "EF9919CA-A48C-424D-BD28-177482457EDB")]
        IndicatorsFileStoreDaysLimit,

        /// <summary>
        /// Папка с логами
        /// </summary>
        [EnumMember(Value = "14C97E4E-BFA6-4AD1-9C5D-51A170E9774F")]
        IndicatorsIndicatorLogFolder,
        #endregion

        #region Фильтрация

        /// <summary>
        /// Причины простоя
        /// </summary>
        [EnumMember(Value = "EBD212D7-37AC-47EA-ABC6-E23E9F1899E3")]
        DowntimeReasonFiltration,

        /// <summary>
        /// Причины сверхурочного времени
        /// </summary>
        [EnumMember(Value = "41532684-6F29-4BF1-909A-B082C1AD05D9")]
        OvertimeReasonFiltration,

        /// <summary>
        /// Причины Снятия с выполнения операций
        /// </summary>
        [EnumMember(Value = "4A8188DC-5D93-4101-A9FC-3099727D7EA2")]
        OperationRunSuspendReasonFiltration,

        /// <summary>
        /// Причины снижения производительности
        /// </summary>
        [EnumMember(Value = "DD0D48DB-BD84-489F-81EE-4841F84C14CD")]
        UnderproductionReasonFiltration,
        #endregion
        
        #region Виброконтроль
        /// <summary>
        /// Папка с данными сигналов
        /// </summary>
        [EnumMember(Value="9CFA7AD3-173B-4B02-BCA1-7132A4E07A99")]
        VibrationDataFolder,

        /// <summary>
        /// Папка с вложенными файлами поставщиками предложений
        /// </summary>
        [EnumMember(Value="E3B1040F-3AA5-4121-AFEA-D05F83295BA2")]
        MediaFileFolder,
        #endregion

        #region Выполнение операций
        /// <summary>
        /// Доступно сверхурочное время оператору
        /// </summary>
        [EnumMember(Value = "2651CEBB-512E-4DC8-A9D5-E103CE625881")]
        OvertimeByOperator,

        /// <summary>
        /// Сверхурочное время от нормы для сообщения, более процентов
        /// </summary>
        [EnumMember(Value = "3085EE90-F836-40E7-A07D-93FA573EDCED")]
        OvertimePercent,

        /// <summary>
        /// Сверхурочное время от нормы для сообщения, более часов
        /// </summary>
        [EnumMember(Value = "75B1BA2B-A7F6-4466-8E59-8470F411AD2A")]
        OvertimeDuration,

        /// <summary>
        /// Условие отправки сообщения
        /// </summary>
        [EnumMember(Value = "07A11BFB-55A3-4F4F-9875-B76A9F0D459E")]
        OvertimeCondition,

        /// <summary>
        /// Выход в оператор разрешен
        /// </summary>
        [EnumMember(Value = "165BC07C-1F0F-4F31-9BFC-237793016389")]
        AllowOutputInOperator,

        /// <summary>
        /// Разрешить ввод неизвестного брака
        /// </summary>
        [EnumMember(Value = "D878D260-5241-45CB-A57A-CFEC68DCEF97")]
        AllowUnknownOutput,

        /// <summary>
        /// Требовать комментарий к принятому выходу
        /// </summary>
        [EnumMember(Value = "7488B7C9-0255-4B75-8754-AE4A4C6E2E8B")]
        RequireCommentForAcceptedOutput,

        /// <summary>
        /// Требовать комментарий при неизвестном браке
        /// </summary>
        [EnumMember(Value = "0DEAC740-930A-4200-932F-29A3327F06B5")]
        RequireCommentForUnknownOutput,

        /// <summary>
        /// Требовать комментарий к выходу
        /// </summary>
        [EnumMember(Value = "E04C4D4A-3498-4C56-AEAE-F399741D6A18")]
        RequireCommentForRejectedOutput,

        /// <summary>
        /// Требовать причину снижения производительности
        /// </summary>
        [EnumMember(Value = "31024A80-34DD-4981-91FB-8F9974003C9D")]
        RequireReasonWithUnderproduction,

        /// <summary>
        /// Запретить выполнение операций без перевыполнения
        /// </summary>
        [EnumMember(Value = "4737DF48-3686-4080-AAFF-BBCBF5AA7909")]
        OverproductionProhibition,

        /// <summary>
        /// Использовать комплектацию
        /// </summary>
        [EnumMember(Value = "EC07F268-15CB-4882-8D6D-8019E21F9D98")]
        UseComponentConsumption,

        /// <summary>
        /// Оператор должен разделять партию при сверхурочном времени
        /// </summary>
        [EnumMember(Value = "F9C87EB3-4836-4912-BD9B-7E89872DF01A")]
        OperatorMustSplitJobOvertime,

        /// <summary>
        /// На интерфейсе оператора отображать операции назначенные до, часов
        /// </summary>
        [EnumMember(Value = "C7120606-0817-4E0C-95B7-2D753DFBE27E")]
        OperatorJobsLoadPeriodHoursBefore,

        /// <summary>
        /// На интерфейсе оператора отображать операции назначенные после, часов
        /// </summary>
        [EnumMember(Value = "483B3AFB-3EF8-41AF-875D-41D04657A8B8")]
        OperatorJobsLoadPeriodHoursAfter,

        /// <summary>
        /// На интерфейсе мастера отображать операции назначенные до/после, часов
        /// </summary>
        [EnumMember(Value = "80D6C491-2B0A-4F54-8929-DE11FC0B0957")]
        JobsLoadPeriodHoursForForeman,

        /// <summary>
        /// На интерфейсе наладчика отображать операции назначенные до/после, часов
        /// </summary>
        [EnumMember(Value = "BB896220-399D-4BD5-8FDA-2A53D86831B9")]
        JobsLoadPeriodHoursForMaintenance,

        /// <summary>
        /// Разрешить классификации простоев по периоду в оператре
        /// </summary>
        [EnumMember(Value = "952FB5F3-8D51-4986-8304-061A5F28FAE6")]
        OperatorAllowClassificationOfDowntimeByPeriod,

        /// <summary>
        /// Разрешить классификации простоев по периоду в мастере
        /// </summary>
        [EnumMember(Value = "5EF4D66E-7391-47F6-9482-738872145BEB")]
        ForemanAllowClassificationOfDowntimeByPeriod,

        /// <summary>
        /// Показывать пропущенные операции в операторе
        /// </summary>
        [EnumMember(Value = "9CC9308B-D832-495F-91F1-8C85B1B4FA64")]
        ShowSkippedJobsInOperator,

        /// <summary>
        /// Требовать открытие персональной смены при входе в оператор
        /// </summary>
        [EnumMember(Value = "04DAB956-2214-4100-A7ED-DBFD0DC11E94")]
        OperatorMustOpenPersonalShift,

        /// <summary>
        /// Разрешить перемещения операций в операторе
        /// </summary>
        [EnumMember(Value = "345FBE7F-D9FE-4A14-A09A-226DEFADFABF")]
        OperatorCanMoveJobs,

        /// <summary>
        /// Показывать количество простоев в нижней панели в операторе
        /// </summary>
        [EnumMember(Value = "1DD05E29-437F-4F1A-82A1-AC1989D19192")]
        ShowOperatorDowntimesCountInBottomPanel,
        #endregion

        #region AUDIT

        /// <summary>
        /// Журнал действий пользователя
        /// <br/>
        /// Сохранять
        /// </summary>
        [EnumMember(Value = "56B58B43-67A2-4CDC-A790-F546DD545A2B")]
        AuditSettingsUserActionsSave,

        /// <summary>
        /// Журнал действий пользователя
        /// <br/>
        /// Отправлять записи в очередь сообщений RabbitMQ
        /// </summary>
        [EnumMember(Value = "059F105A-5CC5-4530-B699-8F3CC34053EC")]
        AuditSettingsUserActionsRabbitQueueSettingsIsEnabled,

        /// <summary>
        /// Журнал действий пользователя
        /// <br/>
        /// Хост RabbitMQ
        /// </summary>
        [EnumMember(Value = "3A270D68-365A-4A20-9979-B122C7272CCF")]
        AuditSettingsUserActionsRabbitQueueSettingsHostName,

        /// <summary>
        /// Журнал действий пользователя
        /// <br/>
        /// Пользователь RabbitMQ
        /// </summary>
        [EnumMember(Value = "46EDE8D0-AFF1-495A-8D01-DD27E82A9B14")]
        AuditSettingsUserActionsRabbitQueueSettingsUserName,

        /// <summary>
        /// Журнал действий пользователя
        /// <br/>
        /// Пароль RabbitMQ
        /// </summary>
        [EnumMember(Value = "29BADB12-D892-4597-9589-678B19469472")]
        AuditSettingsUserActionsRabbitQueueSettingsPassword,

        /// <summary>
        /// Журнал действий пользователя
        /// <br/>
        /// Имя очереди сообщений
        /// </summary>
        [EnumMember(Value = "8850DE6D-7794-424D-B103-F63C4F288FB0")]
        AuditSettingsUserActionsRabbitQueueSettingsQueueName,

        /// <summary>
        /// Журнал сессий пользователя
        /// <br/>
        /// Сохранять
        /// </summary>
        [EnumMember(Value = "C4099146-5C06-4AF4-B80E-F9F1E2C0A23C")]
        AuditSettingsUserSessionsSave,

        /// <summary>
        /// Журнал сессий пользователя
        /// <br/>
        /// Отправлять записи в очередь сообщений RabbitMQ
        /// </summary>
        [EnumMember(Value = "EFB3B1F4-7FDC-423A-9FA8-84FF8BCA52C4")]
        AuditSettingsUserSessionsRabbitQueueSettingsIsEnabled,

        /// <summary>
        /// Журнал сессий пользователя
        /// <br/>
        /// Хост RabbitMQ
        /// </summary>
        [EnumMember(Value = "86534396-0A4A-40ED-8B3A-A20805257CA8")]
        AuditSettingsUserSessionsRabbitQueueSettingsHostName,

        /// <summary>
        /// Журнал сессий пользователя
        /// <br/>
        /// Пользователь RabbitMQ
        /// </summary>
        [EnumMember(Value = "F64C2375-9022-4EC6-B97F-A9788EDCA45B")]
        AuditSettingsUserSessionsRabbitQueueSettingsUserName,

        /// <summary>
        /// Журнал сессий пользователя
        /// <br/>
        /// Пароль RabbitMQ
        /// </summary>
        [EnumMember(Value = "2E59C67E-13B8-434F-ABA3-6C6E0A897FDA")]
        AuditSettingsUserSessionsRabbitQueueSettingsPassword,

        /// <summary>
        /// Журнал сессий пользователя
        /// <br/>
        /// Имя очереди сообщений
        /// </summary>
        [EnumMember(Value = "CB2E5E58-8ACA-46A5-BFD6-7898F1630998")]
        AuditSettingsUserSessionsRabbitQueueSettingsQueueName,

        /// <summary>
        /// Журнал безопасности
        /// <br/>
        /// Сохранять
        /// </summary>
        [EnumMember(Value = "315E254E-0FA4-4FCF-9C50-832E5CBAD696")]
        AuditSettingsSecurityAuditSave,

        /// <summary>
        /// Журнал безопасности
        /// <br/>
        /// Отправлять записи в очередь сообщений RabbitMQ
        /// </summary>
        [EnumMember(Value = "77A397AF-800B-4008-841D-82664997EE9A")]
        AuditSettingsSecurityAuditRabbitQueueSettingsIsEnabled,

        /// <summary>
        /// Журнал безопасности
        /// <br/>
        /// Хост RabbitMQ
        /// </summary>
        [EnumMember(Value = "6330CD24-362F-4D0D-AE4D-D5A371CA3905")]
        AuditSettingsSecurityAuditRabbitQueueSettingsHostName,

        /// <summary>
        /// Журнал безопасности
        /// <br/>
        /// Пользователь RabbitMQ
        /// </summary>
        [EnumMember(Value = "B3B49C6A-F7E3-4D8E-90B9-F86C4C10B91B")]
        AuditSettingsSecurityAuditRabbitQueueSettingsUserName,

        /// <summary>
        /// Журнал безопасности
        /// <br/>
        /// Пароль RabbitMQ
        /// </summary>
        [EnumMember(Value = "E328FA69-64F3-4E7C-B7CE-49EBA2643E9F")]
        AuditSettingsSecurityAuditRabbitQueueSettingsPassword,

        /// <summary>
        /// Журнал безопасности
        /// <br/>
        /// Имя очереди сообщений
        /// </summary>
        [EnumMember(Value = "EB86DEA7-D82E-48C6-9743-7B00C409A28A")]
        AuditSettingsSecurityAuditRabbitQueueSettingsQueueName,

        #endregion

        #region Настройки; Регионаотправлять записи в очередь сообщений RabbitMQ

        /// <summary>
        /// URL DORSANEX для вставки в текст сообщения
        /// </summary>
        [EnumMember(Value = "4835675D-81EE-4C89-9B4F-8F4298A47F7F")]
        SystemSettingsDorsanexUrl,
        /// <summary>
        /// Локаль даты и времени для вставки в текст сообщения
        /// </summary>
        [EnumMember(Value = "D9977149-1DF0-4FED-ACF5-198504433FC7")]
        SystemSettingsDateTimeLocale,
        #endregion

        #region Использовать длительность операции из расписания серверного времени
        /// <summary>
        /// Использовать длительность операции из расписания серверного времени
        /// </summary>
        [EnumMember(Value = "6C605544-0831-47BF-B1CB-CB87CEB82321")]
        UseScheduleForCalculateJobDuration,
        #endregion
        
        #region Настройки; Регион "Уведомления на email-адреса"
        /// <summary>
        /// This member has no summary. Like the others, it is keyed by the GUID in its EnumMember
        /// value, so that string must stay fixed once settings have been written.
        /// </summary>
        [EnumMember(Value = "F7B2FE2E-27BB-411E-B2E9-38B03A92896A")]
        ReportSettingsReportCommandTimeout,
        #endregion
    }
}
