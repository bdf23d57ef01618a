namespace Garvotor.Ads.Formats
{
	/// <summary>
	/// A full-screen ad shown once; it adds nothing to the common ad contract.
	/// </summary>
	public interface IInterstitial : IAd
	{
	}
}
