/*
 * Pairs a job card with its details. Both parts are required.
 */
namespace Lanlafen.DORSANEX.Host.Contracts
{
    public class JobDetailCardDto
    {
        public required JobCardDto Job { get; set; }

        public required JobDetailsDto Details { get; set; }
    }
}
