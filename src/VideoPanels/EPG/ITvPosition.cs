/*
 * Pairs a Set call that takes a parent Grid with a matching Reset call.
 */
using Xamarin.Forms;

namespace PriroRel.VideoPanels.EPG
{
    public interface ITvPosition
    {
        void ITvPosition_Set(Grid parent);
        void ITvPosition_Reset();
    }
}
