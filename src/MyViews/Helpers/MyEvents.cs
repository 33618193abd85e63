/*
 * Key-press callbacks report handling through a ref flag; touch callbacks return bool.
 */
using UIC.Actions;
using UIC.Helpers;

namespace PriroRel.MyViews.Helpers
{
    public delegate void MyKeyPressEventHandler(object sender, UICKeyEventArgs args, ref bool handled);
    public delegate bool MyTouchEventHandler(float x, float y, EMyTouchAction action);

}
