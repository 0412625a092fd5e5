using System;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;
using UnityEngine;
using ICSharpCode.SharpZipLib.Zip;
using System.Collections.Generic;

/// <summary>
/// Static settings stored in config.dat, plus the shared folders, access rights and log collection.
/// </summary>
public class Config
{
    // EFFECTS: returns "/Users/Public" on OS X
    [DllImport("Fullaccess")]
    public static extern string GetSharedUserDataFolder();
    
    // EFFECTS: returns the application support folder on OS X
    [DllImport("Fullaccess")]
    public static extern string GetApplicationSupportFolder();
	
	// EFFECTS: returns the "~/Library/Logs" folder on OS X
	[DllImport("Fullaccess")]
	public static extern string GetLogsFolder();

	// EFFECTS: Gives a directory full write access on OS X
	[DllImport("Fullaccess")]
	public static extern bool GiveDirectoryFullAccessOSX(string folder);

	// EFFECTS: Gives a directory full write access on OS X and Windows
	[DllImport("fullaccess")]
	public static extern bool GiveDirectoryFullAccess(string folder);


    // config.dat
    public static bool MusicOn = true;
	public static bool SoundOn = true;
	public static bool SpeechOn = true;
    public static float MusicVolume = 0.5f;
	public static float SoundVolume = 0.5f;
	public static float SpeechVolume = 0.5f;
	public static bool Fullscreen = true;
    public static bool CustomCursor = true;

	public static bool FirstRun = true;
    public static string RegistrationKey = string.Empty;
    /// <summary>
    /// Defaults to one hour.
    /// </summary>
    public static float DemoTimeLeft = 3600.0f; // seconds
 
	// A variable needed to store the PlayerID of the player who last played the game
	// this is so that we know who to log back in as when the player first starts the game.
	public static int LastUsedProfileID = 0;
    public static bool HasExpired = false;
	
	public const int NUM_OUTPUT_LOGS = 10;

	// EFFECTS: Load Config from file
	public static void Load()
    {
	    // MUST create the folders first!
        CreateFolder();

        // LoadData assumes the config folder exists, so CreateFolder must run first.
        LoadData();
    }
	
    public static void LoadData()
    {
		// GetConfigFolder ends with a slash, so file names are appended directly.
		string folder = GetConfigFolder();
		string file1 = folder + "config.dat";
		
		string text = string.Empty;
		
		if (File.Exists(file1) == true)
		{
			// Read as UTF-16 to match the Encoding.Unicode used by Save.
			using (StreamReader sr = new StreamReader(file1, Encoding.Unicode))
			{
				text = sr.ReadToEnd();
			}
			
			using (StringReader r = new StringReader(text))
			{
				LoadDataFunction(r);
			}
		}
	}
	
	// EFFECTS: LoadDataFunction loads from the config.dat
	public static void LoadDataFunction(StringReader sr)
	{
		if (sr == null)
		{
			return;
		}

		// Lines are read in exactly the order SaveDataFunction writes them. If one fails to parse,
		// the fields before it keep their new values and the rest keep their old ones.
		try
		{
    		LastUsedProfileID = int.Parse(sr.ReadLine());
    	
    		MusicOn = bool.Parse(sr.ReadLine());
    		SoundOn = bool.Parse(sr.ReadLine());
    		SpeechOn = bool.Parse(sr.ReadLine());
    		
    		// float.Parse here and float.ToString in SaveDataFunction both use the current
    		// culture's number format.
    		MusicVolume = float.Parse(sr.ReadLine());
    		SoundVolume = float.Parse(sr.ReadLine());
    		SpeechVolume = float.Parse(sr.ReadLine());
    		
    		Fullscreen = bool.Parse(sr.ReadLine());
    		CustomCursor = bool.Parse(sr.ReadLine());
    		FirstRun = bool.Parse(sr.ReadLine());

            // ReadLine returns null at the end of input. A file that stops here sets
            // RegistrationKey to null, and the next Parse then throws into the catch.
            RegistrationKey = sr.ReadLine();
            
            HasExpired = bool.Parse(sr.ReadLine());
            
            DemoTimeLeft = float.Parse(sr.ReadLine());
		}
		catch (Exception ex)
		{
			Globals.WriteLogForce("Config.LoadDataFunction Exception: " + ex.ToString());
		}
	}
	
	// EFFECTS: Save Config to file
	public static void Save()
	{
		string folder = GetConfigFolder();
		string file1 = folder + "config.dat";
		
		// The whole text is built in memory first, then written in one step that overwrites the
		// file.
		StringBuilder sb = new StringBuilder();
		using (StringWriter sw = new StringWriter(sb))
		{			
			SaveDataFunction(sw);
		}
        
        using (StreamWriter writer = new StreamWriter(file1, false, System.Text.Encoding.Unicode))
        {
            writer.Write(sb.ToString());
        }
        
        // Only acts on OS X, where the file is opened up for all users.
        SetFileAccess(file1);		
	}
	
	// EFFECTS: Saves the settings to config format.
	public static void SaveDataFunction(StringWriter sw)
	{
		if (sw == null)
		{
			return;
		}
        
        // Save DemoTimer if exist
        if (Admin.DemoTimer != null)
        {
            // Takes the remaining demo time from the live timer so the saved value is current.
            // Without a timer, the last loaded value is written again.
            DemoTimeLeft = Admin.DemoTimer.GetCurrentPhaseLength() - Admin.DemoTimer.ElapsedTime;
        }
		
        // The first line must be the player id, because LoadDataFunction reads LastUsedProfileID
        // first. UserProfileManager.CurrentPlayer must be set here.
        sw.WriteLine(UserProfileManager.CurrentPlayer.PlayerID);

		sw.WriteLine(MusicOn.ToString());
        sw.WriteLine(SoundOn.ToString());
        sw.WriteLine(SpeechOn.ToString());
        sw.WriteLine(MusicVolume.ToString());
        sw.WriteLine(SoundVolume.ToString());
        sw.WriteLine(SpeechVolume.ToString());
        // Saves the real screen state, not the Fullscreen field.
        sw.WriteLine(Screen.fullScreen.ToString());
        sw.WriteLine(CustomCursor.ToString());
        sw.WriteLine(FirstRun.ToString());

        sw.WriteLine(RegistrationKey);
        
        sw.WriteLine(HasExpired.ToString());
        
        sw.WriteLine(DemoTimeLeft.ToString());
	}
	
	// EFFECTS: Keeps a rotating set of output logs in the config folder.
	public static void SaveOutputLog()
	{
        // This build type keeps no rotated logs.
        if (Globals.GAME_BUILD == Globals.GAME_BUILD_TYPE.BUILD_PORTAL_ELMELIA)
        {
            return;
        }
        
		string folder = GetConfigFolder() + "log";
		string file1 = string.Empty;
		string file2 = string.Empty;
		
		// move files +1 file up
		try
		{		
			// Rotation deletes log-10, then moves 9 to 10, 8 to 9, down to 1 to 2. Going highest
			// first keeps each Move target free. Example: log-1.txt becomes log-2.txt, which frees
			// log-1.txt for the newest copy.
			file1 = folder + "-" + NUM_OUTPUT_LOGS.ToString() + ".txt";
			if (File.Exists(file1) == true)
			{
				File.Delete(file1);
			}
			
			// move up
			for (int i = NUM_OUTPUT_LOGS; i >= 2; --i)
			{
				file1 = folder + "-" + (i - 1).ToString() + ".txt";
				file2 = folder + "-" + (i).ToString() + ".txt";
				if (File.Exists(file1) == true)
				{
					File.Move(file1, file2);
					SetFileAccess(file2);
				}
			}
		}
		catch { }
        
        // Copy the latest output log
		try
		{
			if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
			{
				// The newest Unity log is copied into log-1.txt, overwriting it. Any failure here
				// is silently ignored.
				File.Copy(Application.dataPath + "/output_log.txt", folder + "-1.txt", true);
			}

			if (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor)
			{
				File.Copy(Config.GetLogsFolder() + "/Unity/Player.log", folder + "-1.txt", true);
				SetFileAccess(folder + "-1.txt");
			}
		}
		catch { }
	}
	
	// EFFECTS: Zips the configuration folder onto the Desktop and returns the zip's name.
	public static string ZipConfigFolder()
	{
		// The 12-hour time with AM/PM uses dashes instead of colons so the name is valid as a file
		// name.
		string zipname = "Pirate Mysteries Logs - " + DateTime.Now.ToString(" '('MMMM dd'.' yyyy hh'-'mm'-'ss tt").TrimEnd() + ".zip";
		string filename = Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + "/" + zipname;
		
		// Move most recent output log into the config folder before the zip.
		SaveOutputLog();
		
		// Delete if the file already exist
		try
		{
			// A zip left from an earlier call is removed first. A failure to delete is ignored.
			if (File.Exists(filename) == true)
			{
				File.Delete(filename);						
			}
		}
		catch (Exception)
		{			
		}
		
		try
		{

			ZipOutputStream s = new ICSharpCode.SharpZipLib.Zip.ZipOutputStream(File.OpenWrite(filename));
			using (s)
			{
                s.SetLevel(9); // 0 - store only to 9 - means best compression			
				
                // This is one level above GetConfigFolder, so sibling folders of the config folder
                // go into the zip too.
                string folder = Config.GetRootFolder() + "/Norvitia Games/Pirate Mysteries/";
				string[] files = Directory.GetFiles(folder, "*.*", SearchOption.AllDirectories);
				byte[] buffer = new byte[4096];				
				
				foreach (string file in files)
				{
					// Entries keep their path relative to the folder
					ZipEntry entry = new ZipEntry(file.Replace(folder, string.Empty));
					
					// Setup the entry data as required.
					// Crc and size are handled by the library for seakable streams so no need to do them here.
					
					// Could also use the last write time or similar for the file.
					entry.DateTime = DateTime.Now;
					s.PutNextEntry(entry);
					
					using (FileStream fs = File.OpenRead(file))
					{
						// Using a fixed size buffer here makes no noticeable difference for output
						// but keeps a lid on memory usage.
						int sourceBytes;
						do
						{
							sourceBytes = fs.Read(buffer, 0, buffer.Length);
							s.Write(buffer, 0, sourceBytes);
						}
						while (sourceBytes > 0);
					}
				}
				
				// The OS X log groups each have their own try, so a missing folder skips only that
				// group and the zip is still finished.
				if (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor)
				{
					// Unity Logs
					try
					{
						string unityFolder = Config.GetLogsFolder() + "/Unity/";
						string[] unityFiles = Directory.GetFiles(unityFolder, "*.*", SearchOption.AllDirectories);
						
						foreach (string file in unityFiles)
						{
							// Using GetFileName makes the result compressed file have no subdirs
							ZipEntry entry = new ZipEntry("UnityLogs/" + System.IO.Path.GetFileName(file));
							
							// Setup the entry data as required.
							// Crc and size are handled by the library for seakable streams so no need to do them here.
							
							// Could also use the last write time or similar for the file.
							entry.DateTime = DateTime.Now;
							s.PutNextEntry(entry);
							
							using (FileStream fs = File.OpenRead(file))
							{
								// Using a fixed size buffer here makes no noticeable difference for output
								// but keeps a lid on memory usage.
								int sourceBytes;
								do
								{
									sourceBytes = fs.Read(buffer, 0, buffer.Length);
									s.Write(buffer, 0, sourceBytes);
								}
								while (sourceBytes > 0);
							}
						}
					}
					catch (Exception ex)
					{
						Globals.WriteLogForce("Config.ZipConfigFolder.UnityLogs Exception: " + ex.ToString());
					}
					
					// Crash Report
					try
					{
						string crashFolder = Config.GetLogsFolder() + "/CrashReporter/";
						string[] crashFiles = Directory.GetFiles(crashFolder, "Pirate Mysteries*.crash", SearchOption.AllDirectories);
						
						foreach (string file in crashFiles)
						{
							// Using GetFileName makes the result compressed file have no subdirs
							ZipEntry entry = new ZipEntry("CrashReports/" + System.IO.Path.GetFileName(file));
							
							// Setup the entry data as required.
							// Crc and size are handled by the library for seakable streams so no need to do them here.
							
							// Could also use the last write time or similar for the file.
							entry.DateTime = DateTime.Now;
							s.PutNextEntry(entry);
							
							using (FileStream fs = File.OpenRead(file))
							{
								// Using a fixed size buffer here makes no noticeable difference for output
								// but keeps a lid on memory usage.
								int sourceBytes;
								do
								{
									sourceBytes = fs.Read(buffer, 0, buffer.Length);
									s.Write(buffer, 0, sourceBytes);
								}
								while (sourceBytes > 0);
							}
						}
					}
					catch (Exception ex)
					{
						Globals.WriteLogForce("Config.ZipConfigFolder.CrashReporter Exception: " + ex.ToString());
					}
					
					// Crash Logs
					try
					{
						string crashFolder = Config.GetLogsFolder() + "/CrashReporter/";
						string[] crashFiles = Directory.GetFiles(crashFolder, "Pirate Mysteries*.crash.log", SearchOption.AllDirectories);
						
						foreach (string file in crashFiles)
						{
							// Using GetFileName makes the result compressed file have no subdirs
							ZipEntry entry = new ZipEntry("CrashReports/" + System.IO.Path.GetFileName(file));
							
							// Setup the entry data as required.
							// Crc and size are handled by the library for seakable streams so no need to do them here.
							
							// Could also use the last write time or similar for the file.
							entry.DateTime = DateTime.Now;
							s.PutNextEntry(entry);
							
							using (FileStream fs = File.OpenRead(file))
							{
								// Using a fixed size buffer here makes no noticeable difference for output
								// but keeps a lid on memory usage.
								int sourceBytes;
								do
								{
									sourceBytes = fs.Read(buffer, 0, buffer.Length);
									s.Write(buffer, 0, sourceBytes);
								}
								while (sourceBytes > 0);
							}
						}
					}
					catch (Exception ex)
					{
						Globals.WriteLogForce("Config.ZipConfigFolder.CrashLogReporter Exception: " + ex.ToString());
					}
					
					// DiagnosticReports
					try
					{
						string crashFolder = Config.GetLogsFolder() + "/DiagnosticReports/";
						string[] crashFiles = Directory.GetFiles(crashFolder, "Pirate Mysteries*.crash", SearchOption.AllDirectories);
						
						foreach (string file in crashFiles)
						{
							// Using GetFileName makes the result compressed file have no subdirs
							ZipEntry entry = new ZipEntry("DiagnosticReports/" + System.IO.Path.GetFileName(file));
							
							// Setup the entry data as required.
							// Crc and size are handled by the library for seakable streams so no need to do them here.
							
							// Could also use the last write time or similar for the file.
							entry.DateTime = DateTime.Now;
							s.PutNextEntry(entry);
							
							using (FileStream fs = File.OpenRead(file))
							{
								// Using a fixed size buffer here makes no noticeable difference for output
								// but keeps a lid on memory usage.
								int sourceBytes;
								do
								{
									sourceBytes = fs.Read(buffer, 0, buffer.Length);
									s.Write(buffer, 0, sourceBytes);
								}
								while (sourceBytes > 0);
							}
						}
					}
					catch (Exception ex)
					{
						Globals.WriteLogForce("Config.ZipConfigFolder.DiagnosticReports Exception: " + ex.ToString());
					}
				}

				// Finish writes the zip's closing directory. Without it the archive cannot be
				// opened.
				s.Finish();
				s.Close();
			}
		}
		catch (Exception ex)
		{
			Globals.WriteLogForce("Config.ZipConfigFolder Exception: " + ex.ToString());
			// An empty return tells the caller the zip failed. The partial file may remain on the
			// Desktop.
			zipname = string.Empty;
		}
		
		return zipname;
	}
	
	public static string GetConfigFolder()
	{
		// Always ends with a slash. Callers append file names straight onto it.
		return GetRootFolder() + "/Norvitia Games/Pirate Mysteries/Norvitia/";
	}

	public static string GetRootFolder()
	{		
        if (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor)
        {
            if (Globals.GAME_BUILD == Globals.GAME_BUILD_TYPE.BUILD_PORTAL_PELLANO ||
                Globals.GAME_BUILD == Globals.GAME_BUILD_TYPE.BUILD_PORTAL_ELMELIA ||
                Globals.GAME_BUILD == Globals.GAME_BUILD_TYPE.BUILD_NORVITIA_MACAPPSTORE)
            {
                return Config.GetApplicationSupportFolder();
            }
            else
            {
                return Config.GetSharedUserDataFolder();
            }
        }
        else if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
		{
			return Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
		}
		else
		{
			// Other platforms get an empty root, so config paths start at "/Norvitia Games".
			return string.Empty;
		}
	}
	
	// EFFECTS: Creates a folder
	public static void CreateFolder()
	{
		string folder = Config.GetConfigFolder();
        
        if (!Directory.Exists(folder))
        {
            // CreateDirectory also creates any missing parent folders.
            Directory.CreateDirectory(folder);
        }
        
        // Go up level 
        string tempFolder = Config.GetRootFolder();
        // Walks up from the config folder, setting access rights on each level, and stops at the
        // root, which is left unchanged. Example: R/Norvitia Games/Pirate Mysteries/Norvitia/,
        // then R/Norvitia Games/Pirate Mysteries, then R/Norvitia Games, then stops at R. The root
        // must be an exact prefix with no trailing separator, or the loop never matches it.
        while (tempFolder != folder)
        {
            Config.SetAccessRights(folder);
            
            // Drop a trailing separator, then the last path component, then the separator before
            // it.
            if (folder.EndsWith("\\") || folder.EndsWith("/"))
            {
                folder = folder.Substring(0, folder.Length - 1);
            }
            while (!folder.EndsWith("\\") && !folder.EndsWith("/"))
            {
                folder = folder.Remove(folder.Length - 1);
            }
            folder = folder.Remove(folder.Length - 1);
        }
	}
	
	// EFFECTS: Sets the file access so the file is read/write accessible for all users
	public static void SetFileAccess(string file)
	{
		if (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor)
		{
			// The OS X directory call is used for single files as well.
			Config.GiveDirectoryFullAccessOSX(file);
		}
	}
	
	public static void SetAccessRights(string folder)
	{
		if (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor)
		{
			Config.GiveDirectoryFullAccessOSX(folder);
		}
		
		if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
		{
			// Only OS X and Windows change rights. Other platforms do nothing.
			Config.GiveDirectoryFullAccess(folder);
		}
	}
}
