using Xamarin.Forms;

namespace UIC
{
	/// <summary>A progress bar set in percent.</summary>
	public partial class MyProgressBar : ProgressBar
	{
		public int Value100
		{
			get { return (int)(Progress * 100); }
			set { Progress = value / 100.0; }
		}
	}
}
