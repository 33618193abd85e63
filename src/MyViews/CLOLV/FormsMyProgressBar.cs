/*
 * A progress bar that adds nothing to MyProgressBar.
 */
using Xamarin.Forms;
using UIC;

namespace PriroRel.MyViews.CLOLV
{
    class FormsMyProgressBar : MyProgressBar
    {
        public FormsMyProgressBar()
        {
        }
    }
}
