/*
 * Models for saved grid profiles, which share an id, a name and a Global flag. One variant adds a
 * Data string and another an OwnerSID. The input model also carries a GridKey. Members marked
 * required must be set in every object initializer.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class GridProfileBaseModel
    {
        public long Id { get; set; }

        public required string Name { get; set; }

        public bool Global { get; set; }


    }

    public class GridProfileModel : GridProfileBaseModel
    {
        public required string Data { get; set; }
    }

    public class GridProfileGridModel : GridProfileBaseModel
    {
        public required string OwnerSID { get; set; }
    }

    public class GridProfileInputModel
    {
        public long Id { get; set; }

        public required string GridKey { get; set; }

        public required string Name { get; set; }

        public required string Data { get; set; }

        public bool Global { get; set; }
    }
}
