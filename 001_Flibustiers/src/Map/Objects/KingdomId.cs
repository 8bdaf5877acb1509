/*
 * Wraps an int kingdom id with implicit conversions in both directions, so it can be used as an
 * int and built from an int.
 */
namespace Map.Objects
{
    public struct KingdomId
    {
        public int Id;

        private KingdomId(int id)
        {
            Id = id;
        }

        public static implicit operator int(KingdomId id)
        {
            return id.Id;
        }

        public static implicit operator KingdomId(int id)
        {
            return new KingdomId(id);
        }

        public override string ToString()
        {
            return Id.ToString();
        }
    }
}
