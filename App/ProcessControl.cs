/*
 * Starts an external application, finds it by a decoded process name, waits until it accepts a TCP
 * connection, and closes or kills it. LaunchApplication builds switches from the window state,
 * resolves the executable through candidate paths and can then call WaitForServerReady. That
 * method polls FindProcess through WaitForProcess, then retries a connection. CloseProcess also
 * relies on FindProcess, so each method acts on whichever matching process is found. Timeouts are
 * milliseconds spent in 100 ms polling steps.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace App
{
	public static class ProcessControl
	{
		public static bool LaunchApplication(bool waitForServer)
		{
			// Defaults: minimized window, extra argument included, 1000 ms timeout and automatic
			// path lookup.
			return ProcessControl.LaunchApplication(waitForServer, System.Windows.Forms.FormWindowState.Minimized, false, 1000, null);
		}
		public static bool LaunchApplication(bool waitForServer, System.Windows.Forms.FormWindowState windowState, bool skipExtraArgument, int timeout, string executablePath = null)
		{
			bool result;
			string text = "";
			// Maximized, Minimized and Normal each add their own decoded switch; any other state
			// adds none.
			System.Windows.Forms.FormWindowState formWindowState = windowState;
			if (formWindowState != System.Windows.Forms.FormWindowState.Maximized)
			{
				if (formWindowState != System.Windows.Forms.FormWindowState.Minimized)
				{
					if (formWindowState == System.Windows.Forms.FormWindowState.Normal)
					{
						text += EncodedStrings.DecodeString(82635);
					}
				}
				else
				{
					text += EncodedStrings.DecodeString(82600);
				}
			}
			else
			{
				text += EncodedStrings.DecodeString(82565);
			}
			bool flag = !skipExtraArgument;
			if (flag)
			{
				text += EncodedStrings.DecodeString(82664);
			}
			Logger2.Log(EncodedStrings.DecodeString(82701));
			// Candidates are tried in order: the given path, then the registry-derived folder plus
			// a decoded file name, then two fixed decoded paths. A null registry result still
			// concatenates, leaving only the file name. Only when no candidate exists does the
			// method log and return false.
			bool flag2 = executablePath == null || !File.Exists(executablePath);
			if (flag2)
			{
				executablePath = AppEnvironment.ReadRegistryValue(EncodedStrings.DecodeString(71791)) + EncodedStrings.DecodeString(82786);
				bool flag3 = !File.Exists(executablePath);
				if (flag3)
				{
					executablePath = EncodedStrings.DecodeString(82825);
					bool flag4 = !File.Exists(executablePath);
					if (flag4)
					{
						executablePath = EncodedStrings.DecodeString(82942);
						bool flag5 = !File.Exists(executablePath);
						if (flag5)
						{
							Logger2.Log(EncodedStrings.DecodeString(83045));
							result = false;
							return result;
						}
					}
				}
			}
			try
			{
				Process process = Process.Start(executablePath, text);
				// Without waiting, success means only that Process.Start did not throw.
				bool flag6 = waitForServer;
				if (flag6)
				{
					result = ProcessControl.WaitForServerReady(timeout);
					return result;
				}
			}
			catch (Exception exception)
			{
				Logger2.Log(exception);
				result = false;
				return result;
			}
			result = true;
			return result;
		}
		/// <summary>
		/// Returns false when no matching process exists. kill ends it at once, while the other
		/// branch asks it to close through CloseMainWindow. With wait, HasExited is polled every
		/// 100 ms, so timeout 250 leaves 150, 50, then -50 and fails after about 300 ms. An
		/// exception while polling also yields false.
		/// </summary>
		public static bool CloseProcess(bool kill, bool wait, int timeout)
		{
			Process process = ProcessControl.FindProcess();
			bool flag = process == null;
			bool result;
			if (flag)
			{
				result = false;
			}
			else
			{
				bool flag2 = kill;
				if (flag2)
				{
					process.Kill();
					bool flag3 = !wait;
					if (flag3)
					{
						result = true;
					}
					else
					{
						try
						{
							while (!process.HasExited)
							{
								Thread.Sleep(100);
								timeout -= 100;
								bool flag4 = timeout < 0;
								if (flag4)
								{
									result = false;
									return result;
								}
							}
							result = true;
							return result;
						}
						catch
						{
						}
						result = false;
					}
				}
				else
				{
					process.CloseMainWindow();
					bool flag5 = !wait;
					if (flag5)
					{
						result = true;
					}
					else
					{
						try
						{
							while (!process.HasExited)
							{
								Thread.Sleep(100);
								timeout -= 100;
								bool flag6 = timeout < 0;
								if (flag6)
								{
									result = false;
									return result;
								}
							}
							result = true;
							return result;
						}
						catch
						{
						}
						result = false;
					}
				}
			}
			return result;
		}
		public static bool WaitForProcess(int timeout)
		{
			// A timeout of zero or less returns false without looking; 1000 allows up to ten
			// checks.
			while (timeout > 0)
			{
				Process process = ProcessControl.FindProcess();
				bool flag = process != null;
				if (flag)
				{
					return true;
				}
				Thread.Sleep(100);
				timeout -= 100;
			}
			return false;
		}
		public static bool WaitForServerReady(int timeout)
		{
			Socket socket = null;
			// WaitForProcess receives a copy of timeout, so the connection phase starts again from
			// the full value.
			bool flag = ProcessControl.WaitForProcess(timeout);
			bool result;
			while (flag)
			{
				try
				{
					socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
					// One successful connect to the decoded host on port 65381 counts as ready,
					// and the socket is closed at once. Each failed attempt costs 100 ms of
					// timeout.
					socket.Connect(EncodedStrings.DecodeString(83120), 65381);
					socket.Close();
					result = true;
					return result;
				}
				catch
				{
					Thread.Sleep(100);
					timeout -= 100;
				}
				flag = (timeout > 0);
			}
			result = false;
			return result;
		}
		public static Process FindProcess()
		{
			// GetProcesses returns no defined order, so with several matching processes any one of
			// them may be returned.
			Process[] processes = Process.GetProcesses();
			Process[] array = processes;
			for (int i = 0; i < array.Length; i++)
			{
				Process process = array[i];
				bool flag = process.ProcessName == EncodedStrings.DecodeString(83139);
				if (flag)
				{
					return process;
				}
			}
			return null;
		}
	}
}
