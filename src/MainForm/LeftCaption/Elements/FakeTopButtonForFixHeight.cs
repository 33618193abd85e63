using FrameworkConverter;
using PriroRel.MyViews;
using UIC;
using UIC.UIElemetModels;
using UIC.UIElemetModels.TopButtons;
using Xamarin.Forms;


namespace PriroRel.MainForm.LeftCaption.Elements
{
    //this class need only for hack-fix for android - visual-tree special structure and resizing. 
    //It must be invisible and add some margin to children

    class FakeTopButtonForFixHeight : ImageButtonView
    {

        /// <summary>
        /// Zero width and a negative left margin keep it from taking horizontal space while it sets
        /// the row height.
        /// </summary>
        public FakeTopButtonForFixHeight(TopButtonsParams p)
            : base(false)
        {
            OnUpdateSizes(p);
        }

        public void OnUpdateSizes(TopButtonsParams p)
        {
            AfterScale2();
            WidthRequest = 0;
            HeightRequest = p._LocalToolBarButtonSize;
            Margin = new Thickness(-p._LocalToolBarButtonDiv, Margin.Top, 0, Margin.Bottom);
            Padding = new Thickness(0, Padding.Top, 0, Padding.Bottom);

        }
    }
}
