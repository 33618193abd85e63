using ProgSharedRes;
using Xamarin.Forms;

namespace PriroRel.MyViews
{
	/// <summary>A background drawn as a gradient by the platform; here one plain colour by type:
	/// dark for Main, light otherwise.</summary>
	public class NativeGradientBackground : BoxView
	{
		public enum EBackgroundType
		{
			Main,
			OSD,
			LeftPanelOnlyLeft,
		}

		public EBackgroundType BackgroundType { get; private set; } = EBackgroundType.Main;

		public NativeGradientBackground()
		{
			SetBackgroundType(EBackgroundType.Main, true);
		}

		public void SetBackgroundType(EBackgroundType type, bool force)
		{
			if (type == BackgroundType && !force)
				return;
			BackgroundType = type;
			Color = type == EBackgroundType.Main ? MyColors.BackgroundDark : MyColors.BackgroundLight;
		}
	}

	/// <summary>
	/// A vertical stack over a gradient background; Root2 is the view to place.
	/// </summary>
	public class GradientStackLayout2
	{
		Grid _Root = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
		StackLayout _Stack = new StackLayout { Spacing = 0 };
		NativeGradientBackground _Background;

		/// <summary>With a background the panel draws its gradient; withStack is kept for the
		/// platforms that draw the stack natively.</summary>
		public GradientStackLayout2(bool withBackground, bool withStack)
		{
			if (withBackground)
			{
				_Background = new NativeGradientBackground();
				_Root.Children.Add(_Background);
			}
			_Root.Children.Add(_Stack);
		}

		public View Root2 => _Root;

		public void SetBackgroundType(NativeGradientBackground.EBackgroundType type, bool force)
		{
			if (_Background == null)
			{
				_Background = new NativeGradientBackground();
				_Root.Children.Insert(0, _Background);
			}
			_Background.SetBackgroundType(type, force);
		}

		public void Add(View v) { _Stack.Children.Add(v); }

		/// <summary>Setting the content replaces all children.</summary>
		public View Content
		{
			get { return _Stack.Children.Count > 0 ? _Stack.Children[0] : null; }
			set
			{
				_Stack.Children.Clear();
				if (value != null)
					_Stack.Children.Add(value);
				// A panel with content takes the room its place has; an empty one takes none.
				_Root.VerticalOptions = value != null ? LayoutOptions.FillAndExpand : LayoutOptions.Fill;
			}
		}

		public void ClearChilds() { Content = null; }
		public void BatchBegin() { _Root.BatchBegin(); }
		public void BatchCommit() { _Root.BatchCommit(); }

		public Thickness Padding { get => _Stack.Padding; set => _Stack.Padding = value; }
		public Thickness Margin { get => _Root.Margin; set => _Root.Margin = value; }
		public bool IsVisible { get => _Root.IsVisible; set => _Root.IsVisible = value; }
		public LayoutOptions HorizontalOptions { get => _Root.HorizontalOptions; set => _Root.HorizontalOptions = value; }
		public double Width => _Root.Width;
		public double Height => _Root.Height;
	}
}
