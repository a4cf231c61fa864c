using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace TalvoNix.Tests
{
	/// <summary>
	/// Runs a modal start (a wizard page's ShowDialog) while a WinForms timer answers each window
	/// that comes up: the steps run in turn, each given the topmost visible window on every tick
	/// until it returns true. After 30 s every window is closed and the test fails.
	/// </summary>
	internal static class UiDriver
	{
		public static void Run(Action start, params Func<Form, bool>[] steps)
		{
			int next = 0;
			bool timedOut = false;
			DateTime deadline = DateTime.UtcNow.AddSeconds(30);
			Timer timer = new Timer { Interval = 150 };
			timer.Tick += delegate
			{
				Form top = Application.OpenForms.Cast<Form>().ToArray().LastOrDefault(f => f.Visible);
				if (DateTime.UtcNow > deadline)
				{
					timedOut = true;
					timer.Stop();
					foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
					{
						form.BeginInvoke((Action)form.Close);
					}
					return;
				}
				if (top == null || next >= steps.Length)
				{
					return;
				}
				if (steps[next](top))
				{
					next++;
				}
			};
			timer.Start();
			try
			{
				start();
			}
			finally
			{
				timer.Stop();
				timer.Dispose();
			}
			Assert.False(timedOut, "the windows did not come up as expected; steps done: " + next);
			Assert.Equal(steps.Length, next);
		}

		/// <summary>Clicks the control once the timer's tick is over (a click may open a modal window).</summary>
		public static void Click(Form form, string buttonName)
		{
			Button button = Get<Button>(form, buttonName);
			form.BeginInvoke((Action)button.PerformClick);
		}

		public static T Get<T>(Form form, string fieldName)
		{
			for (Type type = form.GetType(); type != null; type = type.BaseType)
			{
				FieldInfo field = type.GetField(fieldName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
				if (field != null)
				{
					return (T)field.GetValue(form);
				}
			}
			throw new ArgumentException(fieldName);
		}

		/// <summary>Mono's message box window, or null.</summary>
		public static bool IsMessageBox(Form form)
		{
			return form.GetType().Name == "MessageBoxForm";
		}

		/// <summary>Records the text of a message box and answers it.</summary>
		public static Func<Form, bool> AnswerMessageBox(List<string> texts, DialogResult answer)
		{
			return form =>
			{
				if (!IsMessageBox(form))
				{
					return false;
				}
				texts.Add(form.Text + ": " + form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form));
				form.DialogResult = answer;
				return true;
			};
		}
	}
}
