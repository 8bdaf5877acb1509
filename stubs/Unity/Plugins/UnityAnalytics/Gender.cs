// Stands in for Unity Analytics (UnityEngine.Analytics): a user's gender as reported to it.
namespace UnityEngine.Analytics
{
    public enum Gender
    {
        Male,
        Female,
        Unknown
    }
}
