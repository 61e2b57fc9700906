/*
 * Runs the built program as a child process in a fresh temporary folder and checks its exit code
 * and printed lines. With no arguments it must print usage and exit 1; with "cx" it must report
 * drive C using figures matching df for that folder, then report x as not ready.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

public class ProgramTests
{
	// Starts DriveSpace.dll as a user does, in a new folder holding a folder named C:\ for drive C.
	static (int, string[], string) Run(params string[] args)
	{
		string dir = Directory.CreateTempSubdirectory().FullName;
		Directory.CreateDirectory(Path.Combine(dir, "C:\\"));
		var psi = new ProcessStartInfo("dotnet") { WorkingDirectory = dir, RedirectStandardOutput = true };
		psi.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "DriveSpace.dll"));
		foreach (string a in args) psi.ArgumentList.Add(a);
		using Process p = Process.Start(psi)!;
		// Reading all output before WaitForExit keeps the child from blocking on a full pipe.
		string[] lines = p.StandardOutput.ReadToEnd().Split('\n');
		p.WaitForExit();
		return (p.ExitCode, lines, dir);
	}

	[Fact]
	public void NoArgumentPrintsUsageAndExitsWithOne()
	{
		var (code, lines, _) = Run();
		Assert.Equal(1, code);
		Assert.Equal("DriveSpace, version 1.0.10.0, by DriveSpace", lines[0]);
		Assert.Equal("Usage: DriveSpace CDE, etc", lines[1]);
	}

	[Fact]
	public void ReportsReadyDriveInBinaryGBAndGoesOnPastNotReadyOne()
	{
		var (code, lines, dir) = Run("cx");
		Assert.Equal(0, code);
		Assert.Equal("Drive|Capacity (GB)|  Used (GB)  |Used %|  Free (GB)  |Free %", lines[1]);
		string[] c = lines[3].Split('|');
		Assert.Equal("C:\\  ", c[0]);
		var df = Process.Start(new ProcessStartInfo("df", $"-B1 --output=size,used \"{dir}\"") { RedirectStandardOutput = true })!;
		// The second df line holds total size and used bytes.
		string[] fs = df.StandardOutput.ReadToEnd().Split('\n')[1].Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// Columns after the drive name: capacity, used, used %, free, free %.
		double[] n = Array.ConvertAll(c[1..], double.Parse);
		// Dividing by 2^30 gives binary GB, so 2147483648 bytes shows as "2.00".
		Assert.Equal((long.Parse(fs[0]) / 1073741824.0).ToString("N2"), c[1].Trim());
		Assert.Equal((long.Parse(fs[0]) - long.Parse(fs[1])) / 1073741824.0, n[3], 0.02);
		// Two-decimal rounding lets used plus free miss capacity slightly.
		Assert.Equal(n[0], n[1] + n[3], 0.011);
		Assert.Equal(n[1] / n[0] * 100, n[2], 0.02);
		Assert.Equal(100, n[2] + n[4], 0.011);
		Assert.Equal("x        Drive is not ready", lines[4]);
	}
}
