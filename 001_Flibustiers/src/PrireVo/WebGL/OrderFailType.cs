namespace PrireVo.WebGL
{
    /// <summary>
    /// Why the order box of a WebGL store closed without an order. The stores read a cancel by the
    /// player as UserCancelled and map any other failure by its numeric code.
    /// </summary>
    public enum OrderFailType
    {
        Cancel,
        UserCanceledError
    }
}
