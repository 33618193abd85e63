/*
 * Provides the item model for one guide event and a placeholder model for an empty list.
 * WpfEpgEventItemModel turns one event into bindable values: padding, font sizes, height limits
 * for the caption and description, a day header in local time, and a right-hand marker colour
 * chosen from reminder, recording and archive state. Its two Update overrides raise change
 * notifications so that WPF re-reads the brushes, which are rebuilt on each read. EmptyListModel
 * supplies a localized caption, a font size and a shared colour for a placeholder row.
 */
using System;
using System.Linq;
using System.Text;
using Xamarin.Forms;
using Native = System.Windows;
using SWin = System.Windows;
using System.Windows.Controls;
using Xamarin.Forms.Platform.WPF;
using UIC.Epg;
using EPG;
using EPG.Views;
using PriroRel.MyViews.UIEPG;
using PriroRel.Code;
using File = System.IO.File;
using UIC.UIElementModels.List;
using UIC.UIElementModels;
using UIC;
using UIC.Helpers;
using Res = PriroRel.ResourcesLinux;
using ResUwp = ResourcesLinux.UWP;
using PriroRel.ResourcesLinux;
using Xam.Forms.VectorImage;
using EPG.Data;
using UIC.Managers;
using UIC.Actions;
using System.Windows.Media;
using UIC.UIElementModels.LongList;
using PriroRel.WPF.Code;

namespace PriroRel.WPF.Renderers.NativeEpg
{
    class WpfEpgEventItemModel : EpgEventItemModel
	{

		public static int g_Debug = 0;
		/// <summary>
		/// Sets the line limit used by both max-height properties, which multiply it by font size
		/// and line spacing.
		/// </summary>
		public static int g_CurrentMaxLines = 2;
		public string Day
		{
			get
			{
				++g_Debug;
				// Event times are stored in UTC, so each one is converted to local time before
				// formatting; this keeps the day header in step with the viewer's clock.
				DateTime d = this._Event.UtcTimeAsDT;
				d = d.ToLocalTime();
				return d.ToLongDateString();
			}
		}

		/// <summary>
		/// The names passed here must match the property names below exactly, or the bindings will
		/// not refresh.
		/// </summary>
		public override void UpdateRightMarkColor()
		{
			this.OnPropertyChanged( "RightMarkColor" );
		}
		public override void UpdateBackgroundColor()
		{
			this.OnPropertyChanged( "Background" );
		}

		public Native::Thickness ItemPadding
		{
			get
			{
				// The left side and the top and bottom use the list's border sizes, and the right
				// side is 0.
				return new Native.Thickness( UIC.Dimentions.LeftRightBorder, UIC.Dimentions.ChannelsItemsBorderDip, 0, UIC.Dimentions.ChannelsItemsBorderDip );
			}
		}

		public double RightMarkWidth
		{
			get
			{
				// The marker is never wider than 8: a border of 12 gives 8, and a border of 5
				// gives 5.
				return Math.Min( UIC.Dimentions.LeftRightBorder, 8 );
			}
		}
		public SWin::Media.Brush RightMarkColor
		{
			get
			{
                // A reminder takes priority over a recording, and a recording over archive. With
                // no intervals, only the archive check runs. The result is Transparent when none
                // of these applies.
                SchedulerTimeIntervals Intervals  = this._ListModel.ItemsList.RecordIntervals;
                if (Intervals != null)
                {
                    if (Intervals.IsReminderTask(this._Event))
                    {
                        return new SWin::Media.SolidColorBrush(ProgSharedRes.MyColors.epg_list_reminder_mark_color.ToMediaColor());
                    }
                    if (Intervals.IsRecordTask(this._Event))
                    {
                        return new SWin::Media.SolidColorBrush(ProgSharedRes.MyColors.epg_list_record_mark_color.ToMediaColor());
                    }
                }

                if( this._ListModel.IsArchive( this.EpgChannel.OrigenalChannel, this._Event ) )
				{
                    return new SWin::Media.SolidColorBrush(ProgSharedRes.MyColors.epg_archive_mark_color.ToMediaColor());

				}
				return SWin::Media.Brushes.Transparent;
			}
		}

		public double FontSize
		{
			get
			{
				return UIC.Dimentions.Font_Large;
			}
		}
		public double CaptionMaxHeight
		{
			get
			{
				// For example, 2 lines × font 20 × line spacing 1.25 gives a height cap of 50.
				return g_CurrentMaxLines * this.FontSize * App.g_UiWindow.FontFamily.LineSpacing;
			}
		}
		public static SWin::Media.Brush _MainColor;
		public SWin::Media.Brush MainColor
		{
			get
			{
				return _MainColor;
			}
		}

		public Native::Visibility DescriptionVisibility
		{
			get
			{
				// Collapsed is used instead of Hidden, so a hidden description takes no layout
				// space.
				if( !this.DescrVisible )
				{
					return Native::Visibility.Collapsed;
				}
				return Native::Visibility.Visible;
			}
		}

		public double DescriptionFontSize
		{
			get
			{
				return UIC.Dimentions.Font_Small;
			}
		}
		/// <summary>
		/// Created once when the type is first used, and shared by every event row.
		/// </summary>
		private static SWin::Media.Brush _DescriptionColor = new SWin::Media.SolidColorBrush( ProgSharedRes.MyColors.SecondColor.ToMediaColor() );

        public SWin::Media.Brush DescriptionColor
		{
			get
			{
				return _DescriptionColor;
			}
		}

		public SWin::Media.Brush Background
		{
			get
			{
				// A new brush is built on each read; UpdateBackgroundColor's "Background"
				// notification triggers the re-read.
				return new SWin::Media.SolidColorBrush( this.BackgroundColor.ToMediaColor() );
			}
		}

		public double DescriptionMaxHeight
		{
			get
			{
				return g_CurrentMaxLines * this.DescriptionFontSize * App.g_UiWindow.FontFamily.LineSpacing;
			}
		}

        public WpfEpgEventItemModel(EpgEventItemModelParams p, EpgEvent ev)
            : base(p, ev)
        {
            // The properties above read the list model for record intervals and the archive check.
            // The caption text uses the storage's default language.
            this._ListModel = p.ListModel;
            this._Event = ev;
            this._EventText = ev.GetDefaultEpgText(EPG.EpgInstance.MainStorage.MainBaseDefaultLanguage);
        }
    }



	public class EmptyListModel
	{
		public string Caption
		{
			get
			{
                // The text is looked up again on every read, so it follows the current
                // localization.
                return CPC.Loc.g.GetString("No channels");
            }
		}
		public double FontSize
		{
			get
			{
				return Dimentions.Font_Large;
			}
		}
		private static SWin::Media.Brush _MainColor = new SWin::Media.SolidColorBrush(ProgSharedRes.MyColors.SecondColor.FormsColor2WPF() );
		public SWin::Media.Brush MainColor
		{
			get
			{
				return _MainColor;
			}
		}
	}


}
