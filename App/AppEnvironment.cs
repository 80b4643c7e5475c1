/*
 * Resolves per-user locations for the running program and offers process, debugger and registry
 * helpers. The locations are a value read from a current-user registry key, folders under the
 * roaming application data and temp directories, and the executable's own name and folder. The
 * debugger helpers launch or break into a debugger, and a registry subtree can be written out as
 * indented text. The overloads without an application name take it from GetExecutableName, so
 * their results follow the executable file's name. Registry failures are logged through Logger2
 * and reported as null or false rather than thrown.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;

namespace App
{
	public static class AppEnvironment
	{
		public static string ReadRegistryValue()
		{
			return AppEnvironment.ReadRegistryValue(AppEnvironment.GetExecutableName());
		}
		/// <summary>
		/// Opens, read-only, the current-user subkey formed from a decoded prefix plus
		/// applicationName, and returns one decoded value's text with a decoded suffix appended.
		/// Any failure is logged and leaves the result null. This includes a missing key, where
		/// OpenSubKey yields null and GetValue then throws, and a missing value.
		/// </summary>
		public static string ReadRegistryValue(string applicationName)
		{
			string result = null;
			try
			{
				RegistryKey registryKey = Registry.CurrentUser.OpenSubKey(EncodedStrings.DecodeString(82297) + applicationName, false);
				object value = registryKey.GetValue(EncodedStrings.DecodeString(82328));
				result = value.ToString() + EncodedStrings.DecodeString(14326);
				registryKey.Close();
			}
			catch (Exception exception)
			{
				Logger2.Log(exception);
			}
			return result;
		}
		public static string GetAppDataFolder(bool create)
		{
			return AppEnvironment.GetAppDataFolder(AppEnvironment.GetExecutableName(), create);
		}
		/// <summary>
		/// The shared base folder and then the application's subfolder are each created only when
		/// create is true and they are absent. With create false nothing is touched on disk, and
		/// the returned path may not exist.
		/// </summary>
		public static string GetAppDataFolder(string applicationName, bool create)
		{
			string folderPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
			folderPath += EncodedStrings.DecodeString(82359);
			bool flag = create && !Directory.Exists(folderPath);
			if (flag)
			{
				DirectoryInfo baseDirectory = Directory.CreateDirectory(folderPath);
			}
			string text = folderPath + applicationName + EncodedStrings.DecodeString(14326);
			bool flag2 = create && !Directory.Exists(text);
			if (flag2)
			{
				DirectoryInfo appDirectory = Directory.CreateDirectory(text);
			}
			return text;
		}
		public static string GetTempFolder(bool create)
		{
			return AppEnvironment.GetTempFolder(AppEnvironment.GetExecutableName(), create);
		}
		/// <summary>
		/// Same two-level layout and creation rule as GetAppDataFolder, rooted at Path.GetTempPath
		/// instead of the roaming application data folder.
		/// </summary>
		public static string GetTempFolder(string applicationName, bool create)
		{
			string temp = Path.GetTempPath();
			temp += EncodedStrings.DecodeString(82359);
			bool flag = create && !Directory.Exists(temp);
			if (flag)
			{
				DirectoryInfo baseDirectory = Directory.CreateDirectory(temp);
			}
			string text = temp + applicationName + EncodedStrings.DecodeString(14326);
			bool flag2 = create && !Directory.Exists(text);
			if (flag2)
			{
				DirectoryInfo appDirectory = Directory.CreateDirectory(text);
			}
			return text;
		}
		/// <summary>
		/// Keeps the text after the last backslash and cuts a fixed-length ending from it. It
		/// removes 12 characters when the lower-cased name ends with a decoded suffix, otherwise 4,
		/// so a file named Tool.exe yields Tool.
		/// </summary>
		public static string GetExecutableName()
		{
			string text = Application.ExecutablePath;
			int num = text.LastIndexOf('\\');
			text = text.Substring(num + 1);
			// Lower-casing uses a culture built from a decoded name with user overrides off, so
			// the comparison does not follow the user's current culture settings.
			bool flag = text.ToLower(new CultureInfo(EncodedStrings.DecodeString(6840), false)).EndsWith(EncodedStrings.DecodeString(82374));
			if (flag)
			{
				text = text.Substring(0, text.Length - 12);
			}
			else
			{
				text = text.Substring(0, text.Length - 4);
			}
			return text;
		}
		public static string GetExecutableFolder()
		{
			string text = Application.ExecutablePath;
			int num = text.LastIndexOf('\\');
			// Everything before the last backslash, followed by the same decoded suffix that ends
			// the folders built above.
			text = text.Substring(0, num) + EncodedStrings.DecodeString(14326);
			return text;
		}
		/// <summary>
		/// Each argument is preceded by one decoded separator, so arguments a and b give separator,
		/// a, separator, b, with the separator also leading. An empty array yields an empty string.
		/// </summary>
		public static void StartProcess(string fileName, string[] arguments, bool wait)
		{
			string text = "";
			for (int i = 0; i < arguments.Length; i++)
			{
				text = text + EncodedStrings.DecodeString(2149) + arguments[i];
			}
			AppEnvironment.StartProcess(fileName, text, wait);
		}
		/// <summary>
		/// Logs the file name and arguments before starting; with wait true the call blocks until
		/// the started process exits.
		/// </summary>
		public static void StartProcess(string fileName, string arguments, bool wait)
		{
			Logger2.Log(string.Format(EncodedStrings.DecodeString(82399), fileName, arguments));
			Process process = Process.Start(fileName, arguments);
			bool flag = wait;
			if (flag)
			{
				process.WaitForExit();
			}
		}
		public static void LaunchDebugger()
		{
			bool flag = !Debugger.IsAttached;
			if (flag)
			{
				Debugger.Launch();
			}
		}
		/// <summary>
		/// Unlike LaunchDebugger, this never launches a debugger; it breaks only when condition
		/// holds and one is already attached.
		/// </summary>
		public static void BreakInDebugger(bool condition)
		{
			bool flag = condition;
			if (flag)
			{
				bool isAttached = Debugger.IsAttached;
				if (isAttached)
				{
					Debugger.Break();
				}
			}
		}
		/// <summary>
		/// A subkey that is absent or cannot be opened becomes a logged exception and false before
		/// anything is written. Otherwise one header line (root name, decoded separator, subkey
		/// path) precedes the subtree, which starts one decoded indent unit in.
		/// </summary>
		public static bool ExportRegistryKey(Stream stream, RegistryKey rootKey, string subKeyPath)
		{
			bool flag = true;
			RegistryKey registryKey;
			try
			{
				registryKey = rootKey.OpenSubKey(subKeyPath, false);
				bool flag2 = registryKey == null;
				if (flag2)
				{
					throw new Exception(string.Format(EncodedStrings.DecodeString(82490), rootKey.Name, subKeyPath));
				}
			}
			catch (Exception exception)
			{
				Logger2.Log(exception);
				return false;
			}
			try
			{
				// The writer is flushed but not disposed, so the caller's stream stays open.
				StreamWriter streamWriter = new StreamWriter(stream);
				streamWriter.WriteLine(rootKey.Name + EncodedStrings.DecodeString(14326) + subKeyPath);
				flag = AppEnvironment.ExportRegistryKeyRecursive(streamWriter, registryKey, EncodedStrings.DecodeString(36275));
				streamWriter.Flush();
			}
			catch (Exception exception2)
			{
				Logger2.Log(exception2);
				flag = false;
			}
			registryKey.Close();
			return flag;
		}
		/// <summary>
		/// Walks depth-first. Each subkey name is written at the current indent and its contents
		/// one indent unit deeper, and this key's values follow only after all subkeys. Results
		/// combine with &amp;=, so a failing value or child makes the result false while the walk
		/// goes on. An exception from listing names stops this key and returns false.
		/// </summary>
		private static bool ExportRegistryKeyRecursive(StreamWriter writer, RegistryKey key, string indent)
		{
			bool flag = true;
			bool result;
			try
			{
				string[] subKeyNames = key.GetSubKeyNames();
				string[] valueNames = key.GetValueNames();
				string[] array = subKeyNames;
				for (int i = 0; i < array.Length; i++)
				{
					string text = array[i];
					writer.WriteLine(indent + text);
					RegistryKey registryKey = key.OpenSubKey(text);
					flag &= AppEnvironment.ExportRegistryKeyRecursive(writer, registryKey, indent + EncodedStrings.DecodeString(36275));
					registryKey.Close();
				}
				string[] array2 = valueNames;
				for (int i = 0; i < array2.Length; i++)
				{
					string valueName = array2[i];
					flag &= AppEnvironment.ExportRegistryValue(writer, key, valueName, indent);
				}
			}
			catch (Exception exception)
			{
				Logger2.Log(exception);
				result = false;
				return result;
			}
			result = flag;
			return result;
		}
		/// <summary>
		/// Writes the indent, the value name, a decoded separator and the value's ToString text. A
		/// value that has vanished makes GetValue return null, so ToString throws; this is logged
		/// and gives false.
		/// </summary>
		private static bool ExportRegistryValue(StreamWriter writer, RegistryKey key, string valueName, string indent)
		{
			bool result;
			try
			{
				object value = key.GetValue(valueName);
				writer.WriteLine(indent + valueName + EncodedStrings.DecodeString(628) + value.ToString());
			}
			catch (Exception exception)
			{
				Logger2.Log(exception);
				result = false;
				return result;
			}
			return true;
		}
	}
}
