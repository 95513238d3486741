// Replacement for the apps catalogue service behind "more games" (not this project's): it reads the small catalogue file apps.txt beside it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

public class AppVersion
{
	public enum Platforms { Android, iOS }
	public enum Versions { Free, Pro, Full }
	public Platforms Platform;
	public Versions Version;
	public string Name, IconName, StoreUrl;
}

public class App
{
	public enum InstalledState { Not, Installed, Unknown }
	public string ID, Description;
	internal List<AppVersion> versions = new List<AppVersion>();
	public IEnumerable<AppVersion> this[AppVersion.Platforms platform] { get { return versions.Where(v => v.Platform == platform); } }
	/// <summary>Only this game is known to be installed; the state of the others is not known here.</summary>
	public InstalledState IsInstalled() { return this == CyvavanApps.GetThisApp() ? InstalledState.Installed : InstalledState.Unknown; }
}

public class StoreApps { public List<App> Apps = new List<App>(); }

public static class CyvavanApps
{
	public const string ThisAppID = "flight";
	static StoreApps apps;

	/// <summary>One line a version: app id|platform|version|name|icon|store url|app description.</summary>
	public static StoreApps GetStoreApps()
	{
		if (apps != null) return apps;
		apps = new StoreApps();
		foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Apps", "apps.txt")).Where(l => l.Length > 0 && l[0] != '#'))
		{
			string[] f = line.Split('|');
			App app = apps.Apps.FirstOrDefault(a => a.ID == f[0]);
			if (app == null) apps.Apps.Add(app = new App { ID = f[0], Description = f[6] });
			app.versions.Add(new AppVersion { Platform = (AppVersion.Platforms)Enum.Parse(typeof(AppVersion.Platforms), f[1]), Version = (AppVersion.Versions)Enum.Parse(typeof(AppVersion.Versions), f[2]), Name = f[3], IconName = f[4], StoreUrl = f[5] });
		}
		return apps;
	}

	public static AppVersion.Platforms GetCurrentPlatform() { return AppVersion.Platforms.Android; }
	public static App GetThisApp() { return GetStoreApps().Apps.FirstOrDefault(a => a.ID == ThisAppID); }
}
