/*
 * Prints a table of capacity, used and free space for each drive letter in the first argument,
 * after a banner built from the assembly's version and company. With no argument it prints usage
 * and returns 1; otherwise each drive gets one row or one message line, and it returns 0.
 */
using System;
using System.Reflection;

class Program
{
    static int Main(string[] args)
    {
        string version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version?.ToString() ?? "Unknown";
		if (version.EndsWith(".0.0")) { version = version.Substring(0, version.Length - 4);}
		string company = System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttribute<System.Reflection.AssemblyCompanyAttribute>()?.Company ?? "Unknown";
		System.Console.WriteLine("DriveSpace, version " + version + ", by " + company);

		if (args.Length == 0)
		{
			Console.WriteLine("Usage: DriveSpace CDE, etc");
			return 1;
		}

		String dl = args[0];
		Console.WriteLine("Drive|Capacity (GB)|  Used (GB)  |Used %|  Free (GB)  |Free %");
		Console.WriteLine("-----|-------------|-------------|------|-------------|------");

		// Each character is one drive letter, so "cd" reports C:\ then D:\.
		foreach (char d in dl)
		{
			string driveName = char.ToUpper(d) + ":\\"; 
			
			try
			{
				System.IO.DriveInfo drive = new System.IO.DriveInfo(driveName);
				if (!drive.IsReady)
				{
					Console.WriteLine($"{d,-8} Drive is not ready");
					continue;
				}
				
				// 1073741824 is 2^30 bytes, so 536870912000 bytes shows as 500.00.
				double totalGB = drive.TotalSize / 1073741824.0;
				double freeGB = drive.TotalFreeSpace / 1073741824.0;
				double usedGB = totalGB - freeGB;
				double percent = usedGB / totalGB * 100;
				double freePercent = freeGB / totalGB * 100;

				Console.WriteLine($"{drive.Name,-5}|{totalGB,13:N2}|{usedGB,13:N2}|{percent,6:N2}|{freeGB,13:N2}|{freePercent,6:N2}");
			}
			catch (Exception ex)
			{
				// Catching per letter lets the remaining drives still print.
				Console.WriteLine($"{d,-8} Error: {ex.Message}");
			}
		}
		Console.WriteLine();
		return 0;
	}
}
