/*
 * Checks that MainFrm starts on a small game and lists its player, rooms and objects, and that
 * with no licence record the check refuses while the window still opens.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Rags;
using Xunit;

namespace Rags.Tests
{
	public class StartTests
	{
		[Fact]
		public void MainWindowListsTheElementsOfTheGame()
		{
			Ui.Run(delegate
			{
				Program.DATA = new Game();
				Room room = new Room();
				room.Name = "Hall";
				Program.DATA.RoomList.Add(room);
				GameObject lamp = new GameObject();
				lamp.name = "Lamp";
				Program.DATA.ObjectList.Add(lamp);

				using (MainFrm frm = new MainFrm())
				{
					frm.Show();
					Application.DoEvents();
					// The top nodes are player, rooms and objects in that order, and each child's
					// Tag is the model object itself.
					TreeNode rooms = frm.tvElements.Nodes[1];
					TreeNode objects = frm.tvElements.Nodes[2];
					Assert.Equal("Hall", rooms.Nodes[0].Text);
					Assert.Same(room, rooms.Nodes[0].Tag);
					Assert.Equal("Lamp", objects.Nodes[0].Text);
					Assert.Same(Program.DATA.ThePlayer, frm.tvElements.Nodes[0].Tag);
				}
			});
		}

		[Fact]
		public void WithoutALicenceRecordTheCheckRefusesAndTheStartGoesOn()
		{
			string appdata = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
			string record = Path.Combine(Path.Combine(appdata, "RAGS"), "UnLock2.act");
			// Requires that neither the real user folder nor the program folder holds UnLock2.act.
			Assert.False(File.Exists(record));
			Assert.False(File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UnLock2.act")));

			Assert.False(LockData.IsLicensed(true, string.Empty));
			Ui.Run(delegate
			{
				Program.DATA = new Game();
				using (MainFrm frm = new MainFrm())
				{
					frm.Show();
					Assert.True(frm.Visible);
				}
			});
		}
	}
}
