using System;
using System.Windows.Forms;
using ElraLia.Estimate.Launcher;

// Shows SelectionForm and prints one line per selected component after Begin Installation;
// "/contact" shows ContactForm instead.
static class Program
{
	[STAThread]
	static void Main(string[] args)
	{
		Application.EnableVisualStyles();
		if (args.Length > 0 && args[0] == "/contact")
		{
			Application.Run(new ContactForm());
			return;
		}
		using (var form = new SelectionForm(null, null))
		{
			Console.WriteLine(form.ShowDialog());
			foreach (var selection in form.Selections)
			{
				Console.WriteLine(selection);
			}
		}
	}
}
