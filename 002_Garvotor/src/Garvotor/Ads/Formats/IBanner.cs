/*
 * Adds Hide to the common ad contract so that a shown banner can be removed.
 */
namespace Garvotor.Ads.Formats
{
	public interface IBanner : IAd
	{
		void Hide();
	}
}
