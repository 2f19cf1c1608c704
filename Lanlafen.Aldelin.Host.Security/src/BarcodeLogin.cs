/*
 * Stores a login identified by a unique barcode. Its provider key is the entity Id as text, not
 * the barcode.
 */
using Lanlafen.Orm;
using Lanlafen.Orm.Weaving;

namespace Lanlafen.Aldelin.Host.Security
{
	[Index("Barcode", Unique=true)]
	[EntityType]
	public class BarcodeLogin : Login
	{
		public static string BarcodeProviderName = "Barcode";

		public override string ProviderName => BarcodeProviderName;

		[Field]
		public string Barcode { get; internal set; }

		public override  string ProviderKey => Id.ToString();

		public BarcodeLogin(string barcode) : base()
		{
			Barcode = barcode;
		}
    }
}
