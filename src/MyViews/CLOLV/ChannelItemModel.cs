/*
 * Presents a channel node as bindable row data: logo, three attribute icons, and flags for the
 * progress bar and description.
 */
using UIC;
using UIC.UIElementModels;
using Xamarin.Forms;

namespace PriroRel.MyViews.CLOLV
{
    class ChannelItemModel : ChannelItemBaseModel
    {
        public bool IsProgressVisible { get { return _bGuideProgressPresent; } }
        public bool IsDescriptionVisible { get { return !string.IsNullOrEmpty(DescriptionText); } }
        public ImageSource Logo { get { return Code.ChListImages.UpdateLogoImage(_Node); } }

        public ImageSource AttrLogo1 { get { return GetAttrImg2(0); } }
        public ImageSource AttrLogo2 { get { return GetAttrImg2(1); } }
        public ImageSource AttrLogo3 { get { return GetAttrImg2(2); } }
        /// <summary>
        /// Builds the icon for attribute slot 0, 1 or 2 of the node on every get, by mapping it to
        /// a UI image and loading that from resources.
        /// </summary>
        private ImageSource GetAttrImg2(int index) { return JalneRia.UIImagesManager.MyImageFromResource(UIImages.GetAttrUIImage(_AttrImagesHelper.GetAttrImg(index, _Node))); }
        public ChannelItemModel(CreateParams p, ChList.Node n) : base(p, n) { }
    }
}
