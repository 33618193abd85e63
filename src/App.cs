using PriroRel.FtvAppWindows;
using Xamarin.Forms;

namespace PriroRel
{
	/// <summary>The program: it opens the main window.</summary>
	public class App : Application
	{
		public AppWindowForms MainWindow { get; private set; }

		public App()
		{
			MainWindow = new AppWindowForms();
			MainPage = MainWindow.AppWindowContentPage;
		}
	}
}
