using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

// The tests share the static Program.DATA and the windows built on it, so they run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Rags.Tests
{
	/// <summary>
	/// Runs a piece of a test on a single-threaded apartment thread, as the program's own windows
	/// run, and hands on what it throws.
	/// </summary>
	internal static class Ui
	{
		public static void Run(ThreadStart body)
		{
			Exception failure = null;
			Thread thread = new Thread(delegate()
			{
				try
				{
					body();
				}
				catch (Exception e)
				{
					failure = e;
				}
			});
			thread.SetApartmentState(ApartmentState.STA);
			thread.Start();
			thread.Join();
			if (failure != null)
			{
				throw new Exception(failure.Message, failure);
			}
		}

		/// <summary>
		/// Picks an element in MainFrm's list, as a click does, and returns the action editor
		/// that follows it.
		/// </summary>
		public static ActionControl Pick(MainFrm frm, object element)
		{
			foreach (TreeNode group in frm.tvElements.Nodes)
				foreach (TreeNode n in group.Nodes)
					if (n.Tag == element)
						frm.tvElements.SelectedNode = n;
			Application.DoEvents();
			return frm.actionControl1;
		}

		/// <summary>
		/// Clicks the entry of the action editor's context menu that has this text.
		/// </summary>
		public static void Menu(ActionControl ac, string entry)
		{
			foreach (ToolStripItem item in ac.tvActionsConditions.ContextMenuStrip.Items)
				if (item.Text == entry)
					item.PerformClick();
			Application.DoEvents();
		}

		/// <summary>
		/// Raises a control's event as the user's input would, through the handlers wired to it.
		/// </summary>
		public static void Raise(Control c, string onEvent, EventArgs e)
		{
			typeof(Control).GetMethod(onEvent, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(c, new object[] { e });
			Application.DoEvents();
		}

		/// <summary>
		/// A field of the object, public or not, as the given type.
		/// </summary>
		public static T Field<T>(object o, string name)
		{
			return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
		}
	}
}
