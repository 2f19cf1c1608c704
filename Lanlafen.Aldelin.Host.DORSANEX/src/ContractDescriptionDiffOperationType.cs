namespace Lanlafen.Aldelin.Host.DORSANEX {
	///<summary>
	///Тип операции различия между описаниями контрактов
	///</summary>
	public enum ContractDescriptionDiffOperationType {
		/// <summary>
		/// Values have no explicit numbers, so reordering them changes their integer meaning.
		/// </summary>
		Extra,
		Missed,
		Changed
	}
}
