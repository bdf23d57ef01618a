/*
 * Contract for a modal that opens and displays the page at a given URL.
 */
namespace Garvotor.Platform.WebModal
{

    public interface IWebModal
    {
        void OpenWithURL(string url);


    }

}
