/*
 * Receives back-navigation requests through OnBack.
 */
namespace Garvotor.Sylania.Utils
{
	public interface BackAble
	{
		void OnBack();
	}
}
