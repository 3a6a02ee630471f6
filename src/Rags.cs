/*
 * Reads and updates a per-user license record kept in the application-data RAGS folder, and
 * supplies a small text-entry dialog. Each static getter on LockData finds the record, passes it
 * to EncDec.Decrypt with the MAC address from GetMacAddress, deserializes it through
 * LockDataBinder, and returns one field or a fallback. IsLicensed takes the same path. It first
 * seeds the record from a copy beside the executable, then compares the stored id with the MAC
 * address and the stored version with Game.ObjectVersionNumber, and rewrites the record when the
 * version rises. GetNameFrm collects one line of text and lets Alt+V insert a bracketed variable
 * name taken from the current Game.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.ComponentModel.Design.Serialization;
using System.IO;
using System.IO.Compression;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Text;
using System.Resources;
using System.Runtime.CompilerServices;

using System.Runtime.Serialization;
using System.Management;
using System.Security.Cryptography;
using System.Runtime.Serialization.Formatters.Binary;

namespace Rags
{
	/// <summary>
	/// The whole object graph of this class is what gets serialized into the record, so field names
	/// and types must stay compatible with records already written.
	/// </summary>
	[Serializable]
	public sealed class LockData
	{
		public string key = string.Empty;
		public string email = string.Empty;
		public string id = string.Empty;
		public string nickname = string.Empty;
		/// <summary>
		/// Both dates default to the moment of construction, so a record that never set them
		/// carries its creation time.
		/// </summary>
		public DateTime registrationtime = DateTime.Now;
		public DateTime ExpirationDate = DateTime.Now;
		/// <summary>
		/// IsLicensed parses this with System.Version, and an empty or malformed value makes that
		/// constructor throw, which ends the check as unlicensed.
		/// </summary>
		public string VersionNumber = string.Empty;

		public LockData()
		{
		}

		/// <summary>
		/// Returns the MAC of the first IP-enabled adapter whose Caption equals the executable's
		/// drive letter. For an executable under C:\ the root is "C:\" and the compared text is
		/// "C:". If no adapter matches, the result is an empty string.
		/// </summary>
		public static string GetMacAddress()
		{
			StringBuilder localStringBuilder = new StringBuilder();
			try
			{
				foreach (ManagementObject localManagementObject in 
					new ManagementObjectSearcher("Select * from Win32_NetworkAdapterConfiguration where IPEnabled=true").Get())
				{
					// Substring(0, 2) keeps only the drive letter and colon of the root path.
					if (localManagementObject["Caption"].ToString() == Directory.GetDirectoryRoot(Application.ExecutablePath).Substring(0, 2))
					{
						localStringBuilder.Append(localManagementObject["MacAddress"].ToString());
						break;
					}
				}
			}
			catch
			{
				// On any exception, such as a failed WMI query, the builder is replaced so no
				// partial address is returned, and the fixed fallback text is used instead.
				localStringBuilder = new StringBuilder();
				localStringBuilder.Append("SAMPLE DISTRICT");
			}
			// Separators are stripped, so "00:1A:2B:3C:4D:5E" becomes "001A2B3C4D5E". This is the
			// form compared with LockData.id and passed as the key argument.
			return localStringBuilder.ToString().Replace(":", "");
		}

		/// <summary>
		/// Returns the stored expiry as text in the current culture's format. It falls back to the
		/// current time when the record is missing, unreadable or fails to deserialize.
		/// </summary>
		public static string GetExpirationDate()
		{
			string str1 = string.Empty;
			string str2 = DateTime.Now.ToString();
			try
			{
				str1 = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "RAGS");
				// Creating the folder is a side effect of every getter, even when no record exists
				// yet.
				if (!Directory.Exists(str1)) Directory.CreateDirectory(str1);
				string str3 = Path.Combine(str1, "UnLock2.act");
				if (File.Exists(str3))
				{
					MemoryStream localMemoryStream = new MemoryStream();
					CryptoStream localCryptoStream = (CryptoStream)null;
					// The memory and crypto streams are passed by reference so Decrypt can supply
					// them; both are closed below after reading.
					EncDec.Decrypt(str3, ref localMemoryStream, ref localCryptoStream, GetMacAddress());
					// Rewinds the memory stream before deserializing, so reading starts at its
					// first byte rather than where writing left off.
					localMemoryStream.Seek(0L, SeekOrigin.Begin);
					StreamReader localStreamReader = new StreamReader(localMemoryStream);
					BinaryFormatter localBinaryFormatter = new BinaryFormatter();
					// The binder limits deserialization to LockData; any other type throws, and
					// the empty catch below leaves the default value in place.
					localBinaryFormatter.Binder = new LockDataBinder();
					LockData localLockData = (LockData)null;
					try
					{
					    localLockData = (LockData)localBinaryFormatter.Deserialize(localStreamReader.BaseStream);
						str2 = localLockData.ExpirationDate.ToString();
					}
					catch
					{
					}
					// The streams are closed even when deserialization failed, because the inner
					// catch swallows that error.
					localStreamReader.Close();
					localStreamReader.Dispose();
					localCryptoStream.Close();
					localCryptoStream.Dispose();
				}
			}
			catch
			{
				str2 = DateTime.Now.ToString();
			}
			return str2;
		}

		/// <summary>
		/// Same read path as GetExpirationDate, but it yields the nickname, with an empty string as
		/// the fallback.
		/// </summary>
		public static string GetNickName()
		{
			string str1 = string.Empty;
			try
			{
				string str2 = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "RAGS");
				if (!Directory.Exists(str2))
				{
					DirectoryInfo localDirectoryInfo = Directory.CreateDirectory(str2);
				}
				string str3 = Path.Combine(str2, "UnLock2.act");
				if (File.Exists(str3))
				{
					MemoryStream localMemoryStream = new MemoryStream();
					CryptoStream localCryptoStream = (CryptoStream)null;
					EncDec.Decrypt(str3, ref localMemoryStream, ref localCryptoStream, GetMacAddress());
					localMemoryStream.Seek(0L, SeekOrigin.Begin);
					StreamReader localStreamReader = new StreamReader(localMemoryStream);
					BinaryFormatter localBinaryFormatter = new BinaryFormatter();
					localBinaryFormatter.Binder = new LockDataBinder();
					LockData localLockData = (LockData)null;
					try
					{
					    localLockData = (LockData)localBinaryFormatter.Deserialize(localStreamReader.BaseStream);
					    str1 = localLockData.nickname;
					}
					catch
					{
					}
					localStreamReader.Close();
					localStreamReader.Dispose();
					localCryptoStream.Close();
					localCryptoStream.Dispose();
				}
			}
			catch
			{
				str1 = string.Empty;
			}
			return str1;
		}

		/// <summary>
		/// Same read path, yielding the e-mail field or an empty string.
		/// </summary>
		public static string GetEmail()
		{
			string str1 = string.Empty;
			try
			{
				string str2 = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "RAGS");
				if (!Directory.Exists(str2))
				{
					DirectoryInfo localDirectoryInfo = Directory.CreateDirectory(str2);
				}
				string str3 = Path.Combine(str2, "UnLock2.act");
				if (File.Exists(str3))
				{
					MemoryStream localMemoryStream = new MemoryStream();
					CryptoStream localCryptoStream = (CryptoStream)null;
					EncDec.Decrypt(str3, ref localMemoryStream, ref localCryptoStream, GetMacAddress());
					localMemoryStream.Seek(0L, SeekOrigin.Begin);
					StreamReader localStreamReader = new StreamReader(localMemoryStream);
					BinaryFormatter localBinaryFormatter = new BinaryFormatter();
					localBinaryFormatter.Binder = new LockDataBinder();
					LockData localLockData = (LockData)null;
					try
					{
					    localLockData = (LockData)localBinaryFormatter.Deserialize(localStreamReader.BaseStream);
						str1 = localLockData.email;
					}
					catch
					{
					}
					localStreamReader.Close();
					localStreamReader.Dispose();
					localCryptoStream.Close();
					localCryptoStream.Dispose();
				}
			}
			catch
			{
				str1 = string.Empty;
			}
			return str1;
		}

		/// <summary>
		/// Same read path, yielding the key field or an empty string.
		/// </summary>
		public static string GetKey()
		{
			string str1 = string.Empty;
			try
			{
				string str2 = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "RAGS");
				if (!Directory.Exists(str2))
				{
					DirectoryInfo localDirectoryInfo = Directory.CreateDirectory(str2);
				}
				string str3 = Path.Combine(str2, "UnLock2.act");
				if (File.Exists(str3))
				{
					MemoryStream localMemoryStream = new MemoryStream();
					CryptoStream localCryptoStream = (CryptoStream)null;
					EncDec.Decrypt(str3, ref localMemoryStream, ref localCryptoStream, GetMacAddress());
					localMemoryStream.Seek(0L, SeekOrigin.Begin);
					StreamReader localStreamReader = new StreamReader(localMemoryStream);
					BinaryFormatter localBinaryFormatter = new BinaryFormatter();
					localBinaryFormatter.Binder = new LockDataBinder();
					LockData localLockData = (LockData)null;
					try
					{
					    localLockData = (LockData)localBinaryFormatter.Deserialize(localStreamReader.BaseStream);
						str1 = localLockData.key;
					}
					catch
					{
					}
					localStreamReader.Close();
					localStreamReader.Dispose();
					localCryptoStream.Close();
					localCryptoStream.Dispose();
				}
			}
			catch
			{
				str1 = string.Empty;
			}
			return str1;
		}

		/// <summary>
		/// Returns true only when a record deserializes, its id equals the current MAC address, and
		/// either the running version is not newer than the stored one, or it is newer and the
		/// expiry has not passed. The bdisplay argument decides whether a message box explains a
		/// failure.
		/// </summary>
		public static bool IsLicensed(bool bdisplay,string test2)
		{
			Boolean flag1 = false;
			LockData Localact = null;
			try
			{
				string str3 = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UnLock2.act");
				string str4 = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "RAGS");
				if (!Directory.Exists(str4))
				{
					Directory.CreateDirectory(str4);
				}
				string str5 = Path.Combine(str4, "UnLock2.act");
				// A record shipped beside the executable is copied into the per-user folder only
				// when no per-user copy exists, so an existing record is never overwritten.
				if (File.Exists(str3))
				{
					if (!File.Exists(str5))
					{
						File.Copy(str3, str5);
					}
				}
				if (File.Exists(str5))
				{
					MemoryStream localMemoryStream = new MemoryStream();
					CryptoStream localCryptoStream = (CryptoStream)null;
					EncDec.Decrypt(str5, ref localMemoryStream, ref localCryptoStream, GetMacAddress());
					localMemoryStream.Seek(0L, SeekOrigin.Begin);
					StreamReader localStreamReader = new StreamReader(localMemoryStream);
					BinaryFormatter localBinaryFormatter = new BinaryFormatter();
					localBinaryFormatter.Binder = new LockDataBinder();
					
					try
					{
						Localact = (LockData)localBinaryFormatter.Deserialize(localStreamReader.BaseStream);
					}
					catch
					{
					}
					localStreamReader.Close();
					localStreamReader.Dispose();
					localCryptoStream.Close();
					localCryptoStream.Dispose();
					if (Localact != null)
					{
						// A mismatched id leaves flag1 false whether or not the message is shown.
						if (Localact.id != GetMacAddress())
						{
							if (bdisplay)
							{
								var rstErr = System.Windows.Forms.MessageBox.Show("Security Violation has been detected. Your computer's hardware has changed. Contact support@adventure-tools.example to resolve.");
							}
						}
						else
						{
							Version ObjectVer = new Version(Game.ObjectVersionNumber);
							Version ActVer = new Version(Localact.VersionNumber);
							// Expiry is consulted only when the running version is newer. For
							// example, running "2.5.0" against a stored "2.4.1" leads to the date
							// check, while a stored "2.5.0" or later returns true at once.
							if (ObjectVer > ActVer)
							{
								// An expired record is left unchanged on disk, so the next call
								// repeats the same result.
								if (DateTime.Now > Localact.ExpirationDate)
								{
									if (bdisplay)
									{
										var rstErr = System.Windows.Forms.MessageBox.Show("Your license has expired. You are now in Student Mode. To reactivate, please contact sales@adventure-tools.example.");
									}
								}
								else
								{
									// The record now matches the running version, so later calls
									// take the equal-version branch and skip the expiry check.
									Localact.VersionNumber = Game.ObjectVersionNumber;
									
									localMemoryStream = new MemoryStream();
									localBinaryFormatter = new BinaryFormatter();
									localBinaryFormatter.Serialize(localMemoryStream, Localact);
									localMemoryStream.Seek(0L, SeekOrigin.Begin);
								
									// Encrypts the updated record back over the per-user file with
									// the same MAC-based argument used for reading.
									EncDec.Encrypt(localMemoryStream, str5, GetMacAddress());
									flag1 = true;
									localMemoryStream.Close();
									localMemoryStream.Dispose();
								}
							}
							else
							{
								flag1 = true;
							}
						}
					}
				}
			}
			catch
			{
				flag1 = false;
			}
			return flag1;
		}
	}

	/// <summary>
	/// Accepts only the exact full name of LockData and ignores the assembly name. This lets a
	/// record written by another build of the assembly still bind, as long as the namespace and
	/// class name are unchanged.
	/// </summary>
	internal sealed class LockDataBinder : SerializationBinder
	{
		public override Type BindToType(string assemblyName, string typeName)
		{
			if (typeName == typeof(LockData).FullName)
			{
				return typeof(LockData);
			}
			throw new SerializationException("Unexpected type in license data: " + typeName);
		}
	}
	
	
	
	
	/// <summary>
	/// A fixed-size input box whose entered text is read by callers through the public txtEntry.
	/// </summary>
	public sealed class GetNameFrm : Form
	{
		private Label label1;
		public TextBox txtEntry;
		private Button btnOK;
		private Button btnCancel;
		private Game currentGame;
		private Container components;

		/// <summary>
		/// Only this constructor stores a Game. Forms built with the other constructor show an
		/// empty variable list on Alt+V.
		/// </summary>
		public GetNameFrm(string caption, ref Game CurGame)
		{
			InitializeComponent();
			currentGame = CurGame;
			label1.Text = caption;
		}
		public GetNameFrm(string caption)
		{
			InitializeComponent();
			label1.Text = caption;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		/// <summary>
		/// Sets OK as AcceptButton and Cancel as CancelButton, so Enter and Escape close the dialog
		/// with the matching result. The text box's KeyDown is wired to the Alt+V variable
		/// inserter.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(GetNameFrm));
			this.label1 = new Label();
			this.txtEntry = new TextBox();
			this.btnOK = new Button();
			this.btnCancel = new Button();
			this.SuspendLayout();
			this.label1.Location = new Point(14, 15);
			this.label1.Name = "label1";
			this.label1.Size = new Size(168, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Enter the text for this variable:";
			this.txtEntry.Location = new Point(16, 39);
			this.txtEntry.Name = "txtEntry";
			this.txtEntry.Size = new Size(192, 20);
			this.txtEntry.TabIndex = 1;
			this.txtEntry.KeyDown += new KeyEventHandler(this.txtEntry_InsertVariable);
			this.txtEntry.KeyDown += new KeyEventHandler(this.txtEntry_KeyDown);
			this.btnOK.Location = new Point(24, 72);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new Size(75, 23);
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new EventHandler(this.btnOK_Click);
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point(128, 72);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new Size(75, 23);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(224, 110);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.txtEntry);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = FormBorderStyle.FixedSingle;
			this.Icon = (Icon) resources.GetObject("$this.Icon");
			this.Name = "InputFrm";
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "Input Box";
			this.KeyDown += new KeyEventHandler(this.GetNameFrm_KeyDown);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.OK;
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}

		private void GetNameFrm_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				DialogResult = DialogResult.OK;
			}
		}

		private void txtEntry_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				DialogResult = DialogResult.OK;
			}
		}

		/// <summary>
		/// Alt+V opens the variable picker and inserts the chosen name at the caret. With "Hello "
		/// and the caret at 6, choosing "[score]" gives "Hello [score]".
		/// </summary>
		private void txtEntry_InsertVariable(object sender, KeyEventArgs e)
		{
			if ((e.KeyData == (Keys.V | Keys.Alt)))
			{
				TextBox textBox = sender as TextBox;
				ComboBox cbx = sender as ComboBox;
				int pos = 0;
				// For a ComboBox, the caret position is read before the picker dialog opens, and
				// the insertion uses that stored position.
				if (cbx != null) pos = cbx.SelectionStart;

				string varText = ShowInsertVar();
				// An empty result means the picker was cancelled or nothing was selected, so the
				// text is left untouched.
				if (varText != string.Empty)
				{
					if (textBox != null) textBox.Text = textBox.Text.Insert(textBox.SelectionStart, varText);
					else if (cbx != null) cbx.Text = cbx.Text.Insert(pos, varText);
				}
			}
		}

		/// <summary>
		/// Returns the selected list text only when the picker closes with OK and an item is
		/// selected; otherwise it returns an empty string.
		/// </summary>
		private string ShowInsertVar()
		{
			string varName = string.Empty;
			InsertVariableFrm picker = new InsertVariableFrm();
			LoadVariables(picker.lbVariables);
			if (picker.ShowDialog() == DialogResult.OK)
			{
				if (picker.lbVariables.SelectedItem != null)
					varName = picker.lbVariables.SelectedItem.ToString();
			}
			return varName;
		}
        
		/// <summary>
		/// Array-type variables get one entry per element with its index. An array "items" of three
		/// elements yields "[items,0]", "[items,1]" and "[items,2]", and an empty array yields
		/// none. Every other variable yields a single entry, "[name]".
		/// </summary>
		private void LoadVariables(ListBox listBox)
		{
			listBox.Items.Clear();
			if (currentGame == null) return;
			for(int i = 0; i < currentGame.VariableList.Count;i++)
			{
				GameVariable gv = (GameVariable) currentGame.VariableList[i];
				if (gv.vartype == GameVariable.VarType.VT_DATETIMEARRAY || 
					gv.vartype == GameVariable.VarType.VT_NUMBERARRAY ||
					gv.vartype == GameVariable.VarType.VT_STRINGARRAY)
				{
						for(int j = 0; j < gv.VarArray.Count; j++)
					{
						listBox.Items.Add("[" + gv.varname + "," + j.ToString() + "]");
					}
				}
				else
				{
					listBox.Items.Add("[" + gv.varname + "]");
				}
			}
		}
	}

	/// <summary>
	/// It declares no members, so an instance carries no data of its own.
	/// </summary>
	[Serializable]
	public sealed class ActionItem
	{
		public ActionItem()
		{
		}
	}

}
