/*
 * Builds a Xamarin.Forms View from a MyBundle state object.
 */
using UIC.UIElemetModels;
using Xamarin.Forms;

namespace PriroRel.VideoPanels
{
    interface ICreateView
    {
        View CreateView(MyBundle state);
    }
}
