/*
 * Holds the journal DTOs that ClearDatabase resolves in a session and then clears one by one.
 */
namespace DORSANEX.CommonServices.ClearService
{
    public class ClearServiceRequest
    {
        public ClearJournalEntityDto[] Journals { get; }
        
        public ClearServiceRequest(ClearJournalEntityDto[] journals)
        {
            Journals = journals;
        }
    }
}
