/*
 * Exposes one channel row to WPF bindings. Selection or mark state drives a 2-unit black border,
 * and the progress attribute drives a bar. The progress brushes and the logo margin are static
 * fields that WpfChannelListView assigns before rows bind.
 */
using ChList;
using System;
using UIC.UIElementModels.LongList;
using PriroRel.WPF.Code;
using System.Windows;
using System.Windows.Controls;
using UIC.Managers;
using Xamarin.Forms.Platform.WPF;
using UIC;
using UIC.Actions;
using UIC.UIElementModels.List;
using UIC.UIElementModels;
using UIC.Helpers;
using XForms = Xamarin.Forms;
using PriroRel.Code;

namespace PriroRel.WPF.Renderers.NativeChannelList
{
	class WpfChannelItemModel : ChannelItemBaseModel
	{
		public bool IsSelected
		{
			get;
			internal set;
		}
		public bool IsMark
		{
			get
			{
				return this._CreateParams.Holder.IsMark( base._Node );
			}
		}
		/// <summary>
		/// The width is 2 when the row is selected or marked, and 0 otherwise; MarkBrush applies
		/// the same test.
		/// </summary>
		public Thickness MarkBorderWidth
		{
			get
			{
				if( !this.IsSelected && !this.IsMark)
				{
					return new Thickness( 0 );
				}
				return new Thickness( 2 );
			}
		}
		public System.Windows.Media.Brush MarkBrush
		{
			get
			{
				if ( !this.IsSelected && !this.IsMark)
				{
					return System.Windows.Media.Brushes.Transparent;
				}
				return System.Windows.Media.Brushes.Black;
			}
		}
        public System.Windows.Media.Brush BackgroundBrush
		{
			get
			{
				// Builds a new brush on every read by converting the base background colour
				// through Xamarin.Forms to a WPF colour.
				return new System.Windows.Media.SolidColorBrush( PriroRel.WPF.Code.WpfFunctions.FormsColor2WPF( this.BackgroundColor.ToXForms() ) );
			}
		}

		public double ProgressValue
		{
			get
			{
				// Needs the Progress attribute to be present, which is what IsProgressVisible
				// reports.
				return Convert.ToInt32( this.NodeAttributes.Attrs[EChannelListItemAttrType.Progress].Data );
			}
		}

		/// <summary>
		/// Both progress brushes are shared by all rows and are assigned in WpfChannelListView's
		/// constructor.
		/// </summary>
		public static System.Windows.Media.Brush g_ProgressBackColor;
		public static System.Windows.Media.Brush g_ProgressValueColor;
		public System.Windows.Media.Brush ProgressColor
		{
			get
			{
				return g_ProgressValueColor;
			}
		}
		public System.Windows.Media.Brush ProgressBackColor
		{
			get
			{
				return g_ProgressBackColor;
			}
		}
		public bool IsProgressVisible
		{
			get
			{
                return this.NodeAttributes.Attrs.ContainsKey(EChannelListItemAttrType.Progress);
			}
		}

		public WpfChannelItemModel( CreateParams p, Node n )
            :base( p, n )
		{
		}

        /// <summary>
        /// Only LogoAttribute is re-announced, so only the bound logo re-reads after
        /// UpdateChannelAttrs.
        /// </summary>
        public void UpdateAttrs()
        {
            OnPropertyChanged("LogoAttribute");
        }

        /// <summary>
        /// WpfChannelListView.SetItemTemplateType rewrites this whenever the row template changes.
        /// </summary>
        public static Thickness g_LogoMargin;
		public Thickness LogoMargin
		{
			get
			{
				return g_LogoMargin;
			}
		}

	}
}
