/*
 * Loads one language's text file into a table of IDs and texts and looks entries up by ID,
 * case-insensitively. The constructor reads the file immediately.
 */
using System.Collections;
using System.Text;

public class TextCore
{
	private Hashtable textList;
	private string fileName = string.Empty;
	
	public TextCore(string theFileName)
	{
		textList = new Hashtable();
		fileName = theFileName;
		
		ReadFile();
	}
	
	public void ReadFile()
	{
		string[] textInfo=null;
		string text = string.Empty;
		using(System.IO.StreamReader reader = new System.IO.StreamReader(UnityEngine.Application.dataPath+"/Data/text/"+Globals.GetLanguageFolder()+fileName+".txt",System.Text.Encoding.Unicode))
		{
			string line = reader.ReadToEnd();
			// The file must be UTF-16 with CRLF line ends; other line ends leave the file as a
			// single line.
			textInfo = line.Split(new string[]{"\r\n"},System.StringSplitOptions.None);
		}
		
		// Each entry is a "[ID]" header followed by text lines up to the next line starting with
		// "[". "[Title]" becomes the key "TITLE".
		for(int i=0;i<textInfo.GetUpperBound(0);)
		{
			TextCoreItem t = new TextCoreItem();
			text = textInfo[i];
			
			t.ID = text.Substring(1,text.Length-2).ToUpper();			
			
			i++;
			text = textInfo[i];
			while(!text.StartsWith("["))
			{
				if(t.text != string.Empty)
				{
					t.text += "\r\n";
				}
				t.text += text;
				i++;
				if(i > textInfo.GetUpperBound(0))
				{
					text = string.Empty;
					break;
				}
				text = textInfo[i];
			}
			// Strips trailing line breaks so blank lines before the next header are not kept.
			while(t.text.EndsWith("\r") || t.text.EndsWith("\n"))
			{
				t.text = t.text.Remove(t.text.Length-1);
			}
			
			// Hashtable.Add throws on a duplicate ID, so each ID may appear only once per file.
			textList.Add(t.ID,t);
		}
	}
	
	public string GetText(string ID)
	{
		TextCoreItem t=null;
		
		t = (TextCoreItem)textList[ID.ToUpper()];
		if(t != null)
		{
			// Braces are turned into square brackets at lookup, so a text can show brackets
			// without its lines being taken as headers.
			return t.text.Replace("{","[").Replace("}","]");
		}
		return string.Empty;
	}
}

public class TextCoreItem
{
	public string ID=string.Empty;
	public string text=string.Empty;
}
