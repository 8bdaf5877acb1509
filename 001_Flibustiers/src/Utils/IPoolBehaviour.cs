namespace Utils
{
    /// <summary>A view kept in a pool: ToPool hides it when it is put back, FromPool shows it again.</summary>
    public interface IPoolBehaviour
    {
        void ToPool();

        void FromPool();
    }
}
