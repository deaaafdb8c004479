namespace Purchasing
{
    /// <summary>
    /// What a product is paid with: acorns from the wallet, real money through the biller, or an
    /// advert watched through the ad vendor.
    /// </summary>
    public enum Currency
    {
        None,
        Acorn,
        Money,
        Advertisment
    }
}
