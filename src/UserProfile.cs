/*
 * Keeps up to six player profiles, each in its own Unicode file "playerN.dat" with rotating ".bak"
 * backups. Load reads every slot and falls back to backups when a file fails to parse. It then
 * selects the last-used profile, the first one loaded, or a newly created default. A profile file
 * holds the player name and the arcade-unlock flag, followed by whatever Admin.Save writes. Load
 * reads the same order back, including the Admin part only for the profile being made current.
 */
using System.Collections;
using System.IO;
using System.Text;

public class UserProfileManager
{
	public static ArrayList Players = new ArrayList();
	public static UserProfile CurrentPlayer = null;
	
	public static void Load()
	{
		string configFolder = Config.GetConfigFolder();
		
		// Slots run from 1 to 6 and keep their number as PlayerID, so gaps in the numbering stay
		// as they are.
		for(int i=1;i<=6;i++)
		{
			string filePath = configFolder + "player" + i.ToString() + ".dat";
			int backupNum = 2;
			if(File.Exists(filePath))
			{
				bool loadPassed=false;
				// Retries a slot until it loads or no backup is left. The profile is added only
				// after a successful load, so a broken slot adds nothing.
				while(!loadPassed)
				{
					try
					{
						UserProfile p = new UserProfile();
						p.PlayerID = i;
						p.FileName = filePath;
						// Every profile is first read without game state, and only the last-used
						// one is read again with Admin.Load.
						p.Load(false);
						if(Config.LastUsedProfileID == p.PlayerID)
						{
							p.Load(true);
							//Also make this the current player...
							SetCurrentPlayer(p);
						}
						Players.Add(p);
						loadPassed=true;
					}
					catch(System.Exception e)
					{
						Globals.WriteLogForce("UserProfile.Load Exception: '" + filePath + "' - " + e.ToString());
						
						// Backups are tried from -2 upward: if the .dat fails and -2.bak exists,
						// it replaces the .dat and the loop retries; if that also fails, -3.bak is
						// tried next.
						string newBackupPath = configFolder + "player" + i.ToString() + "-" + backupNum.ToString() + ".bak";
						backupNum++;
						if(File.Exists(newBackupPath))
						{
							//We had a file...delete this one and make that the new player
							try
							{
								File.Delete(filePath);
								File.Move(newBackupPath,filePath);
							}
							catch(System.Exception e2)
							{
							
							}
						}
						else
						{
							//No more files...stop here...
							loadPassed=true;
						}
					}
				}
			}
		}
		
		if(Players.Count==0)
		{
			Globals.WriteLogForce("No players found, creating default profile.");
			// The default profile takes slot 1 and a localized name, so Admin.GameTextCore must
			// already be loaded.
			UserProfile p = UserProfileManager.AddPlayer(1,Admin.GameTextCore.GetText("Default Player Name"));
			p.Save(false);
			SetCurrentPlayer(p);
		}
		else if(CurrentPlayer == null)
		{
			SetCurrentPlayer((UserProfile)Players[0]);
		}
		
		Globals.WriteLog("Current player: Player " + CurrentPlayer.PlayerID.ToString() + " - '" + CurrentPlayer.PlayerName + "'.");
	}
	
	public static void SetCurrentPlayer(UserProfile profile)
	{
		CurrentPlayer = profile;
		Globals.WriteLog("Profile '" + profile.PlayerName + "' set as current player.");
	}
	
	public static UserProfile AddPlayer(int ID, string name)
	{
		string configFolder = Config.GetConfigFolder();
		
		UserProfile p = new UserProfile();
		p.PlayerID = ID;
		p.FileName = configFolder + "player" + ID.ToString() + ".dat";
		p.PlayerName = name;
		Players.Add(p);
		
		return p;
	}
}

public class UserProfile
{
	public string FileName = string.Empty;
	public string PlayerName = string.Empty;
	public int PlayerID = 0;
	
	public bool UnlockedArcadeMode = false;
	
	public UserProfile()
	{
	}
	
	public void Save(bool isAutosave)
	{
		Globals.WriteLog("Saving profile '" + PlayerName + "'.");
		

		if(isAutosave)
		{
			// Rotation builds paths from PlayerID while the write below uses FileName; the two
			// agree because Load and AddPlayer build FileName the same way.
			string filePath = Config.GetConfigFolder() + "player" + PlayerID.ToString();
			string filePath1 = string.Empty;
			string filePath2 = string.Empty;
			try
			{
				//delete the 5
				filePath1 = filePath + "-5.bak";
				// Backups shift from oldest to newest: -5 is deleted, 4 becomes 5, 3 becomes 4, 2
				// becomes 3, and the current .dat becomes -2. Moving in the other order would find
				// each target already taken.
				if(File.Exists(filePath1))
				{
					System.IO.File.Delete(filePath1);
				}
				
				//check for 4
				filePath1 = filePath + "-4.bak";
				filePath2 = filePath + "-5.bak";   
				if(File.Exists(filePath1))
				{
					System.IO.File.Move(filePath1,filePath2);
				}

				//check for 3
				filePath1 = filePath + "-3.bak";
				filePath2 = filePath + "-4.bak";   
				if(File.Exists(filePath1))
				{
					System.IO.File.Move(filePath1,filePath2);
				}

				//check for 2
				filePath1 = filePath + "-2.bak";
				filePath2 = filePath + "-3.bak";   
				if(File.Exists(filePath1))
				{
					System.IO.File.Move(filePath1,filePath2);
				}

				//move current to 2
				filePath1 = filePath + ".dat";
				filePath2 = filePath + "-2.bak";   
				if(File.Exists(filePath1))
				{
					System.IO.File.Move(filePath1,filePath2);
				}
			}
			catch(System.Exception e)
			{
				Globals.WriteLog("Backing up the profile failed: " + e.Message);
			}
		}
		
		//Set up new file.
		
		StringBuilder content = new StringBuilder();
		using(StringWriter writer = new StringWriter(content))
		{
			//Format is:
			//COMMON
			//		Player Name
		
			writer.WriteLine(this.PlayerName);
			writer.WriteLine(this.UnlockedArcadeMode.ToString());
			// Line order here must match Load: name, then flag, then Admin data.
			Admin.Save(writer);
		}
		
		// The whole file is written as UTF-16, which Load also expects, replacing any file there.
		using(System.IO.StreamWriter writer = new System.IO.StreamWriter(this.FileName,false,System.Text.Encoding.Unicode))
		{
			writer.Write(content.ToString());
		}
		
		Config.SetFileAccess(this.FileName);
	}
	
	public void Load(bool loadAdmin)
	{
		Globals.WriteLog("Attempting to load profile '" + FileName + "'.");
		
		string configInfo=string.Empty;
		using(StreamReader reader = new StreamReader(FileName,System.Text.Encoding.Unicode))
		{
			configInfo = reader.ReadToEnd();
		}
		
		using(StringReader r = new StringReader(configInfo))
		{
			PlayerName = r.ReadLine();
			// Throws when the line is not "True" or "False". This is what the backup fallback in
			// UserProfileManager.Load catches.
			UnlockedArcadeMode = bool.Parse( r.ReadLine());

			if(loadAdmin)
			{
				Admin.Load(r);
			}
		}
		Globals.WriteLog("Loaded profile '" + PlayerName + "'.");
	}
}
