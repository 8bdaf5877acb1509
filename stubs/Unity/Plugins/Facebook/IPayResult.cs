// Stands in for the Facebook SDK for Unity (Facebook.Unity): the answer to a payment.
namespace Facebook.Unity
{
    public interface IPayResult : IResult
    {
    }
}
