/*
 * Holds one XmlDocument of settings, reads and writes single values in it by element name, and
 * saves it back to a file. A default layout can be built as a string by calling XmlPresetStart,
 * then XmlPresetInsert once per field, then XmlPresetEnd. Open fills the document from the
 * supplied contents string, from that preset if the file is missing, or else from the file.
 * GetXmlValue and SetXmlValue then find elements by lowercased name and pick a conversion from the
 * runtime type of the value passed in. Save writes the document back to fileName.
 */
using System;
using System.Collections;
using System.IO;
using System.Xml;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;

	/// <summary>
	/// Xmlの読み込み設定保存を扱うクラス．
	/// </summary>
	public class XmlCore
	{
		/// <summary>
		/// ファイル名．
		/// </summary>
        private string fileName = string.Empty; 

		/// <summary>
		/// 格納されたTextデータ．
		/// </summary>
		private	string	xmlContents	=	string.Empty;
		
		/// <summary>
		/// 作られたデフォルトXML．
		/// </summary>
                 private string xmlPreset = string.Empty; 
		
		/// <summary>
		/// XML文書．
		/// </summary>
		private XmlDocument document;
		
		
		
		/// <summary>
		/// コンストラクタ．
		/// </summary>
		/// <param name="file">ファイル名.</param>
		public XmlCore( string file )
		{
			this.fileName		=	file;
			this.xmlContents	=	string.Empty;
			this.xmlPreset		=	string.Empty;
			this.document		=	new XmlDocument();
			// With no resolver, external DTDs and entities referenced by the loaded XML are not
			// fetched.
			this.document.XmlResolver	=	null;
		}
		

		
		/// <summary>
		/// コンストラクタ．
		/// </summary>
		/// <param name="file">ファイル名.</param>
		/// <param name="contents">XMLデータ.</param>
		public XmlCore( string file , string contents )
		{
			this.fileName		=	file;
			this.xmlContents	=	contents;
			this.xmlPreset		=	string.Empty;
			this.document		=	new XmlDocument();
			this.document.XmlResolver	=	null;
		}

		
		
		/// <summary>
		/// XMLの中身を取得する．
		/// </summary>
		/// <returns>XMLの文字列.</returns>
		public string GetXmlContents()
		{
			// For a preset-built document, child 0 is the XML declaration and child 1 is the root
			// element. The root's inner XML is returned with escaped brackets restored, so
			// "&lt;a&gt;" comes back as "<a>".
			if( document != null && document.ChildNodes!=null && document.ChildNodes.Count>=2 ){
				return document.ChildNodes[1].InnerXml.Replace("&lt;/","</").Replace("&lt;","<").Replace("&gt;",">");
			}
			return string.Empty;
		}
		
		
		
		/// <summary>
		/// XMLのすべての内容を取得する．
		/// </summary>
		/// <returns>XMLの文字列.</returns>
		public string GetXmlContentsAll()
		{
			if( document != null ){
				return document.OuterXml;
			}
			return string.Empty;
		}


		/// <summary>
		/// XMLの値を取得する．
		/// </summary>
		/// <param name="fieldName">フィールド名.</param>
		/// <param name="defaultValue">返却値のデフォルト.</param>
		/// <returns>取得した値.</returns>
		public object GetXmlValue( string fieldName , object defaultValue )
		{
			XmlNode root;
			XmlNode node;
			object returnObj = defaultValue;

			// The default comes back unchanged if the root has no children or the default's type
			// is not one of the five handled below. So a preset built with no inserted fields
			// always yields defaults. defaultValue must be non-null, because its GetType() call
			// picks the branch.
			root = document.DocumentElement;
			if( root != null && root.FirstChild != null && root.ChildNodes.Count > 0)
			{
				if (defaultValue.GetType() == typeof(int))
				{
					// "//" matches at any depth, and SelectSingleNode returns the first match in
					// document order. Field names are lowercased to match the lowercased names the
					// preset writes.
					node = root.SelectSingleNode("//" + fieldName.ToLower());
					if (node != null)
					{
						try
						{
							// Trim lets " 12 " parse as 12. An empty element, as a fresh preset
							// field is, fails to parse and falls back to the default.
							returnObj = int.Parse(node.InnerText.Trim());
						}
						catch (Exception)
						{
							returnObj = defaultValue;
						}
					}
					else
					{
						returnObj = defaultValue;
					}
				}
				if (defaultValue.GetType() == typeof(string))
				{
					node = root.SelectSingleNode("//" + fieldName.ToLower());
					if (node != null)
					{
						returnObj = node.InnerText;
					}
					else {
						returnObj = defaultValue;
					}
				}
				if (defaultValue.GetType() == typeof(bool)){
					node = root.SelectSingleNode("//" + fieldName.ToLower());
					if (node != null){
						try {
							// bool.Parse ignores case, so the "True" or "False" that SetXmlValue
							// writes reads back correctly.
							returnObj = bool.Parse(node.InnerText.Trim());
						}
						catch (Exception){
							returnObj = defaultValue;
						}
					}
					else
					{
						returnObj = defaultValue;
					}
				}
				if (defaultValue.GetType() == typeof(ArrayList))
				{
					// Each child element becomes one string of its name and inner XML, and its
					// attributes are dropped.
					returnObj = new ArrayList();
					node = root.SelectSingleNode("//" + fieldName.ToLower()); 
					if (node != null){
						foreach (XmlNode cnode in node.ChildNodes){
							((ArrayList)returnObj).Add("<" + cnode.Name + ">" + cnode.InnerXml + "</" + cnode.Name + ">");
						}
					}
					else{
						returnObj = defaultValue;
					}
				}
				if (defaultValue.GetType() == typeof(bool[])){
					// The array length sets how many children are read by index. For example, with
					// a three-entry default and two valid children, entries 0 and 1 are parsed
					// before index 2 throws and ends the loop. Clone keeps the caller's default
					// array unchanged.
					int byteCount = ((bool[])defaultValue).GetUpperBound(0) + 1;
					returnObj = ((bool[])defaultValue).Clone(); // entries not read keep their defaults
					node = root.SelectSingleNode("//" + fieldName.ToLower());
					if (node != null) 
					{
						try {
							for (int i = 0; i < byteCount; i++) {
								((bool[])returnObj)[i] = bool.Parse(node.ChildNodes[i].InnerText.Trim());
							}
						} catch (Exception) {
						}
					} else {
						returnObj = defaultValue;
					}
				}
			}
			else {
				returnObj = defaultValue;
			}
			return returnObj;
		}


		/// <summary>
		/// XMLへ値を格納する．
		/// </summary>
		/// <param name="fieldName">フィールド名.</param>
		/// <param name="theValue">値.</param>
		/// <param name="childFieldName">内部フィールド名.</param>
		public void SetXmlValue( string fieldName , object theValue , string childFieldName )
		{
			// Nothing is written when the element is missing or the type is unhandled, because
			// this method never creates nodes. A field must therefore already exist, for example
			// from the preset.
			XmlNode root = document.DocumentElement;
			if( root != null && root.FirstChild != null && root.ChildNodes.Count > 0){
				XmlNode node;
				if (theValue.GetType() == typeof(int)){
					node = root.SelectSingleNode("//" + fieldName.ToLower());
					if (node != null){
						node.InnerText = ( (int)theValue).ToString();
					}
				}
				if (theValue.GetType() == typeof(string)){
					node = root.SelectSingleNode("//" + fieldName.ToLower());
					if (node != null){
						node.InnerText = (string)theValue;
					}
				}
				if (theValue.GetType() == typeof(bool)){
					node = root.SelectSingleNode("//" + fieldName.ToLower());
					if (node != null){
						node.InnerText = ( (bool)theValue).ToString();
					}
				}
				if (theValue.GetType() == typeof(ArrayList)){
					node = root.SelectSingleNode("//" + fieldName.ToLower());
					if (node != null){
						string innerXml = string.Empty;
						// An empty list leaves the element empty. Otherwise each item sits on its
						// own tab-indented line inside a childFieldName element.
						if (((ArrayList)theValue).Count != 0) {
							innerXml += "\r\n";
						}
						foreach (string cnode in (ArrayList)theValue){
							innerXml += "\t<" + childFieldName.ToLower() + ">" + cnode + "</" + childFieldName.ToLower() + ">\r\n";
						}
						if (((ArrayList)theValue).Count != 0) {
							innerXml += "  ";
						}
						// Items are inserted as raw markup, so an item that is not well-formed XML
						// makes this assignment throw.
						node.InnerXml = innerXml;
					}
				}
				if (theValue.GetType() == typeof(bool[])){
					node = root.SelectSingleNode("//" + fieldName.ToLower());
					if (node != null){
						int byteCount = ((bool[])theValue).GetUpperBound(0) + 1;
						string innerXml = string.Empty;
						if (byteCount != 0) {
							innerXml += "\r\n";
						}
						foreach (bool b in (bool[])theValue){
							// bool.ToString gives "True" or "False", one child element per array
							// entry.
							innerXml += "\t<" + childFieldName.ToLower() + ">" + b.ToString() + "</" + childFieldName.ToLower() + ">\r\n";
						}
						if (byteCount != 0) {
							innerXml += "  ";
						}
						node.InnerXml = innerXml;
					}
				}
			}
		}



		/// <summary>
		/// 作られたデフォルトXMLのロード．
		/// </summary>
		public void LoadXmlPreset()
		{
			try{
				// Errors are swallowed, so an empty or malformed preset leaves the document as it
				// was. An example is a preset whose XmlPresetStart was never called.
				document.LoadXml(xmlPreset);
			}
			catch (Exception){
			}
		}
		
		
		
		/// <summary>
		/// デフォルトXMLの作成開始．
		/// </summary>
		/// <param name="RootNode">ルートノード名.</param>
		public void XmlPresetStart( string RootNode )
		{		
			xmlPreset = string.Empty;
			// The root name is lowercased here too, so XmlPresetStart("Config") opens with
			// "<config>".
			xmlPreset += "<?xml version=\"1.0\" encoding=\"utf-16\"?>\n<" + RootNode.ToLower() + ">";
		}
		
		
		
		/// <summary>
		/// デフォルトXMLの作成内容．
		/// </summary>
		/// <param name="fieldName">フィールド名.</param>
		public void XmlPresetInsert( string fieldName )
		{
			// Each field starts as an empty element, so XmlPresetInsert("Volume") adds
			// "<volume></volume>".
			xmlPreset += "\n   <" + fieldName.ToLower() + "></" + fieldName.ToLower() + ">";
		}
		
		
		
		/// <summary>
		/// デフォルトXMLの作成終了．
		/// </summary>
		/// <param name="RootNode">ルートノード名.</param>
		public void XmlPresetEnd( string RootNode )
		{
			xmlPreset += "\n</" + RootNode.ToLower() + ">";
		}

		
		
                 /// <summary>
                 /// XMLの開く．
                 /// </summary>
                 /// <returns>is open.</returns>
		public bool Open()
		{
			bool successFlg = false;
			try {
				// A non-empty contents string wins over the file, and the preset is used only when
				// no file exists. The preset path still reports success even if LoadXmlPreset
				// caught an error.
				if (xmlContents.Length != 0){
					document.LoadXml(xmlContents);
				}
				else if (!File.Exists(fileName)){
					LoadXmlPreset();
				}
				else{
					document.Load(fileName);
				}
				successFlg = true;
			}
			catch (Exception e){
				Debug.Log( e.ToString() );
				successFlg = false;
			}
			return successFlg;
		}

		
		
        /// <summary>
        ///XMLの保存．
        /// </summary>
        /// <returns>is saved.</returns>
		public bool Save()
		{
			bool successFlg = false;
			try
			{
				// Save overwrites fileName, and unlike Open it returns false without logging.
				document.Save(fileName);
				successFlg = true;
			}
			catch (Exception)
			{
				successFlg = false;
			}
			return successFlg;
		}
	}
