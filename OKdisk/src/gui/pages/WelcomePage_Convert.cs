namespace cz.ralnoria.telvator.disk.gui.pages
{
	/// <summary>
	/// The first page of the convert wizard
	/// </summary>
	public class WelcomePage_Convert : WelcomePage_Create
	{
	}
}
