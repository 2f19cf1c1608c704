/*
 * Wraps a spreadsheet document so that disposing it, typically at the end of a using block, calls
 * CloseScope on CommonHelper, CalcChainHelper and StyleHelper in that order. The document itself
 * is not disposed here.
 */
using System;
using DocumentFormat.OpenXml.Packaging;

namespace Lanlafen.Aldelin.Host.DORSANEX.Excel
{
	public class DocumentScope : IDisposable
	{
		private readonly SpreadsheetDocument document;

		public static DocumentScope Open(SpreadsheetDocument document)
		{
			return new DocumentScope(document);
		}

		public void Dispose()
		{
			CommonHelper.CloseScope(document);
			CalcChainHelper.CloseScope(document);
			StyleHelper.CloseScope(document);
		}

		private DocumentScope(SpreadsheetDocument document)
		{
			this.document = document;
		}
	}
}
