/*
 * Appends lines to one setuplauncher.log file, opened once by the static constructor with
 * AutoFlush on, so every Log instance writes to the same stream.
 */
using System;
using PrineVio.Tools;
using System.IO;

namespace SetupLauncher
{
	/// <summary>
	/// Log file of the setup launcher, shared by all instances.
	/// </summary>
	public class Log
	{
		private static StreamWriter log;

		static Log()
		{
			string logDir = BrandyMgr.Instance().GetBrandPath(BrandyMgr.CSIDL_BRAND.CSIDL_BRAND_COMMONDATADIR_LOG);
			try
			{
				if (!Directory.Exists(logDir))
				{
					Directory.CreateDirectory(logDir);
				}
				StreamWriter writer = new StreamWriter(Path.Combine(logDir, "setuplauncher.log"), true);
				writer.AutoFlush = true;
				log = writer;
			}
			catch (Exception)
			{
			}
		}

		public Log()
		{
		}

		public void WriteLine(string str)
		{
			try
			{
				// If the static constructor failed, log is null; the resulting exception is
				// swallowed, so writing never throws.
				if (log.BaseStream.CanWrite)
				{
					log.WriteLine(str);
				}
			}
			catch
			{
			}
		}

		public void WriteLine()
		{
			WriteLine("");
		}
	}
}
