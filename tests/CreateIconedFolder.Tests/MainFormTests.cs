/*
 * Each test gets its own form and a new, uniquely named folder under the temp path, because xUnit
 * builds a new instance per test. The constructor creates that folder, and Dispose deletes it
 * recursively after disposing the form. Call finds a non-public instance overload of frmMain by
 * the runtime types of its arguments, and casts the result to bool.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace CreateIconedFolder.Tests
{
	/// <summary>
	/// Runs the private Create and Undo methods of frmMain on folders in the temp folder.
	/// </summary>
	public class MainFormTests : IDisposable
	{
		
		#region Fields
		
		private readonly frmMain form = new frmMain();
		private readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
		
		#endregion
		
		#region Helpers
		
		public MainFormTests()
		{
			Directory.CreateDirectory(folder);
		}
		
		public void Dispose()
		{
			form.Dispose();
			Directory.Delete(folder, true);
		}
		
		private bool Call(string name, params object[] args)
		{
			// Each argument must be non-null, and its runtime type must exactly match a parameter
			// of the same overload, with boxed ints matching int.
			Type[] types = Array.ConvertAll(args, a => a.GetType());
			MethodInfo method = typeof(frmMain).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic, null, types, null);
			return (bool)method.Invoke(form, args);
		}
		
		#endregion
		
		#region Tests
		
		[Fact]
		public void CreateWritesEachFieldIntoDesktopIni()
		{
			Assert.True(Call("CreateIconedFolder", folder, "my.ico", 3, "A tip", true, false));
			
			// The file must hold exactly these lines in this order, so an extra, missing or
			// reordered line fails the test.
			Assert.Equal(new[] { "[.ShellClassInfo]", "ConfirmFileOp=0", "NoSharing=1", "IconFile=my.ico", "IconIndex=3", "InfoTip=A tip" },
			             File.ReadAllLines(Path.Combine(folder, "desktop.ini")));
		}
		
		[Fact]
		public void CreateClickedWithAnIconIndexThatIsNotANumberWritesNothing()
		{
			((TextBox)typeof(frmMain).GetField("txtFolder", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form)).Text = folder;
			((TextBox)typeof(frmMain).GetField("txtIconIndex", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form)).Text = "";
			
			// Close the result message box that the click shows.
			using (Timer timer = new Timer { Interval = 200 })
			{
				// Walks OpenForms from the end so that closing a form does not shift the indexes
				// still to be visited, and skips the form under test.
				timer.Tick += delegate { for (int i = Application.OpenForms.Count - 1; i >= 0; i--) if (Application.OpenForms[i] != form) Application.OpenForms[i].Close(); };
				timer.Start();
				// The timer is already running, so it can tick while the click's message loop
				// runs.
				typeof(frmMain).GetMethod("btnCreate_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { null, EventArgs.Empty });
			}
			
			Assert.False(File.Exists(Path.Combine(folder, "desktop.ini")));
		}
		
		[Fact]
		public void UndoRemovesTheDesktopIniThatCreateWrote()
		{
			// Needs an overload that takes exactly two strings.
			Assert.True(Call("CreateIconedFolder", folder, "folder.ico"));
			
			Assert.True(Call("UndoIconedFolder", folder));
			Assert.False(File.Exists(Path.Combine(folder, "desktop.ini")));
		}
		
		[Fact]
		public void CreateAndUndoReturnFalseForAFolderThatDoesNotExist()
		{
			string missing = Path.Combine(folder, "missing");
			
			Assert.False(Call("CreateIconedFolder", missing, "folder.ico", 0, "", false, true));
			Assert.False(Call("UndoIconedFolder", missing));
			// Neither call may create the missing folder as a side effect.
			Assert.False(Directory.Exists(missing));
		}
		
		#endregion
		
	}
}
