namespace UIC.UIElemetModels
{
	/// <summary>A group of views that element models add their views to.</summary>
	public interface IGroup
	{
		void AddChild(Xamarin.Forms.View view);
	}
}
