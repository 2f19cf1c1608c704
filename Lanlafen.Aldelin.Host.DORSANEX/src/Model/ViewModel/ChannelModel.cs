namespace Lanlafen.Aldelin.Host.DORSANEX.Model.ViewModel
{
    /// <summary>
    /// Модель представления коммуникационного канала
    /// </summary>
    public class ChannelModel
    {
        /// <summary>
        /// Идентификатор
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// Является ли канал основным
        /// </summary>
        public bool IsMain { get; set; }

        /// <summary>
        /// Наименование
        /// </summary>
        public string Name { get; set; }
    }
}
