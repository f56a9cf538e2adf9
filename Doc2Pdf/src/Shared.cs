using System;
using System.IO;
using System.Xml;

namespace Doc2Pdf
{
	internal class Shared
	{
		#region Public methods

		/// <summary>
		/// Uloží hodnotu do XML souboru.
		/// </summary>
		/// <param name="xmlFilename">Plný název XML souboru.</param>
		/// <param name="tagName">Nazév tagu obsahující hodnotu</param>
		/// <param name="tagValue">Hodnota</param>
		/// <param name="sMsg">textový popis chyby pro zobrazení uživatelem.</param>
		/// <returns>true = OK</returns>
		public static bool SaveTagXml(string xmlFilename, string tagName, string tagValue, out string sMsg)
		{
			// pokud cesta neobsahuje alespoň jedno lomítko, nastavím to na aktuální cestu aplikace
			if (Path.GetDirectoryName(xmlFilename) == string.Empty)
			{
				// A bare file name resolves to the program folder, not the current working
				// directory.
				xmlFilename = System.Windows.Forms.Application.StartupPath +  "\\" + xmlFilename;
			}
			// On success the full resolved file path is returned in sMsg; on failure it holds the
			// exception message instead.
			sMsg = xmlFilename;
			XmlNode oNode = null;
			XmlDocument oXML = new XmlDocument();
			// With no resolver, a DTD or external entity in the settings file is never fetched
			// while loading.
			oXML.XmlResolver = null;
			bool bXMLError = false;

			try
			{
				oXML.Load(xmlFilename);
			}
			catch (IOException)
			{
				// pokoušej se přepsat neexistující soubor
				bXMLError = true;
			}
			catch (XmlException)
			{
				// poissibly invalid XML
				bXMLError = true;
			}
			try
			{
				// pokud jsem dele nezvykl chybu, pokusím se tag najít
				if (!bXMLError)
				{
					XmlNodeList oNodeList = oXML.GetElementsByTagName(tagName);
					// Only the first tag with this name anywhere in the document is updated; later
					// duplicates are left alone.
					if (oNodeList.Count > 0) oNode = oNodeList[0];
				}

				if (oNode == null)
				{
					// Create new tag and insert into DOM tree
					#region Add new node

					oNode = oXML.CreateElement(tagName);
					oNode.InnerText = tagValue;

                    // A document that loaded but is empty has no root, so the new tag itself
                    // becomes the root.
                    if (oXML.DocumentElement != null)
                        oXML.DocumentElement.AppendChild(oNode);
                    else
						oXML.AppendChild(oNode);


					// soubor neobsahuje XML, takže se to pokusím doplnit standardní hlavičkou
					if (bXMLError)
					{
						// pro nový soubor přidám XML hlavičku
						XmlDeclaration oXMLDec = oXML.CreateXmlDeclaration("1.0", "UTF-8", null);
						// The declaration goes before the root so the saved file starts with it;
						// this only happens when the load failed, so a missing or broken file is
						// rewritten from scratch and its old content is lost.
						oXML.InsertBefore(oXMLDec, oXML.DocumentElement);
					}
					#endregion
				}
				else
				{
					// set new tag value
					oNode.InnerText = tagValue;
				}
				oXML.Save(xmlFilename);
			}
			catch (Exception ex)
			{
				sMsg = ex.Message;
				return false;
			}
			return true;
		}
		/// <summary>
		/// Načte hodnotu z XML souboru.
		/// </summary>
		/// <param name="xmlFilename">Plný název XML souboru.</param>
		/// <param name="tagValue">Hodnota</param>
		/// <param name="sMsg">textový popis chyby pro zobrazení uživatelem.</param>
		/// <returns>true = OK</returns>
		public static bool LoadTagXml(string xmlFilename, string tagName, out string tagValue, out string sMsg)
		{
            // pokud cesta neobsahuje alespoň jedno lomítko, nastavím to na aktuální cestu aplikace
            if (Path.GetDirectoryName(xmlFilename) == string.Empty)
			{
                xmlFilename = System.Windows.Forms.Application.StartupPath + "\\" + xmlFilename;
			}
			sMsg="";
			tagValue="";

            try
            {
                XmlDocument oXML = new XmlDocument();
                oXML.XmlResolver = null;
                oXML.Load(xmlFilename);
                XmlNodeList oNodeList = oXML.GetElementsByTagName(tagName);

                if (oNodeList.Count > 0)
                {
                    tagValue = oNodeList[0].InnerText;                     
                }

            }
            catch (Exception ex)
			{
				sMsg = ex.Message;
					return false;
			}
			// An existing tag with empty text is treated the same as a missing one and returns
			// false.
			if (tagValue=="") 
			{
				sMsg = "V XML souboru se nepodařilo nalézt zadaný tag.";
				return false;
			}
            // On success sMsg carries the value itself, not an empty message.
            sMsg = tagValue;

			return true;
		}
		#endregion
	}
}
