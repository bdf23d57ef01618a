/*
 * Holds an array of views passed at construction; only this class can reassign it.
 */
using ViewNavigator.Domain;

namespace Garvotor.ViewNavigator.Domain
{
    public class NavigatorStack
    {
        public NavigatorStack(params View[] views)
        {
            Views = views;
        }

        public View[] Views{ get; private set; }    
    }
}
