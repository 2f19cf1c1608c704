namespace Lanlafen.DORSANEX.Host.Contracts
{
    /// <summary>
    /// A record of how much of one batch a job output consumed.
    /// </summary>
    public class JobComponentConsumptionDto
    {
        /// <summary>
        /// Уникальный идентификатор.
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// Уникальный идентификатор
        /// процесса производства, в котором был выпущен компонент.
        /// </summary>
        public long JobOutputId { get; set; }

        /// <summary>
        /// Имя израсходованного компонента.
        /// </summary>
        public string Component { get; set; }

        /// <summary>
        /// Наименование партии израсходованного компонента.
        /// </summary>
        public string Batch { get; set; }

        /// <summary>
        /// Израсходованное количество компонента из партии.
        /// </summary>
        public decimal Quantity { get; set; }
    }
}
