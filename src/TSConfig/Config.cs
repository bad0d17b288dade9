using System;
using System.ComponentModel;
using System.Xml;
using System.IO;
using System.Security.Cryptography;

namespace TSConfig
{
	/// <summary>
	/// Summary description for Config.
	/// </summary>
	/// 
	public class Config
	{
		public Config()
		{
		}
		
		/// <summary>
		/// Rewrites the value of every appSettings entry whose key matches, encrypting it first. If
		/// no entry matches, nothing changes, but the file is still saved.
		/// </summary>
		private void UpdateKey(string strKeyName, string strValue)
		{
			//
			// Load Web.config XML document into memory.
			//
			XmlDocument  xmlDoc = new XmlDocument() ;
			// The file is read from the folder above the application's base directory. GetKey uses
			// the same path.
			xmlDoc.Load(AppDomain.CurrentDomain.BaseDirectory + @"..\web.config");

			//
			// Select values
			//
			XmlNode node = xmlDoc.SelectSingleNode("configuration/appSettings");
			foreach(XmlNode childNode in node)
			{
				if (childNode.Attributes["key"].Value == strKeyName)
				{
					childNode.Attributes["value"].Value  = Config.Encrypt(strValue);
				}
			}
			//
			//Save Every thing back to the web.config file.
			//
			xmlDoc.Save(AppDomain.CurrentDomain.BaseDirectory + @"..\web.config");
		}

		/// <summary>
		/// Returns the stored value still encrypted. When no entry matches, an add element with a
		/// default value is appended and the file is saved, so reading a property can write to
		/// disk.
		/// </summary>
		public static string GetKey(string strKeyName)
		{
			XmlDocument  xmlDoc = new XmlDocument() ;
			xmlDoc.Load(AppDomain.CurrentDomain.BaseDirectory + @"..\web.config");
			XmlNode node = xmlDoc.SelectSingleNode("configuration/appSettings");
			foreach(XmlNode childNode in node)
			{
				if (childNode.Attributes["key"].Value == strKeyName)
				{
					return childNode.Attributes["value"].Value;
				}
			}
			XmlElement element =xmlDoc.CreateElement("add");
			element.SetAttribute("key", strKeyName);
			element.SetAttribute("value", "<encrypted-default-value>");
			node.AppendChild(element);
			xmlDoc.Save(AppDomain.CurrentDomain.BaseDirectory + @"..\web.config");
			return element.Value;
		}
		#region Configurable Database properties
		[Description("Database connection string.")]
		[Category("Database")]
		public string ConnectionString
		{
			get
			{
				// Each read loads web.config twice: once for this key and once more for
				// LicenseKey, which builds the cipher key.
				return Decrypt(GetKey("DBConnection"));
			}
			set
			{
				UpdateKey("DBConnection",value);
			}
		}

		[Category("System Paths")]
		[Description("Relative or virtual directory where mail templates are located.")]
		#endregion

		#region Encryption methods
		public static string Encrypt(string val)
		{
			// if the string is null or empty, then dont do anything to it.
			if(val == null || val==String.Empty)
				return val;
			// create a memory stream for the encrypted string to pass out of the function.
			MemoryStream	memStream = new MemoryStream();
			RijndaelManaged rm		  = new RijndaelManaged();
			// Zero padding cannot be told apart from trailing zero characters. That is why the
			// character count is appended and Decrypt trims to it.
			rm.Padding = PaddingMode.Zeros;
			
			CryptoStream cryptStream = new CryptoStream(memStream,
				rm.CreateEncryptor(GetCryptKey(), GetCryptIV()),CryptoStreamMode.Write); 
			// Write encrypted data to the MemoryStream
			byte[] dataEncrypt	 = ConvertToBytes(val);
		
			cryptStream.Write(dataEncrypt, 0, dataEncrypt.Length);
			cryptStream.FlushFinalBlock();
			// convert the encrypted data to byte array
			byte[] encipheredData = memStream.ToArray();
			// Output is the cipher bytes, then two bytes holding the character count (high byte
			// first), written as comma-separated decimals. For example, "abc" gives 6 plain bytes,
			// padded to one 16-byte block, so the output is 18 numbers ending in "0,3".
			byte[] retValue = new byte[encipheredData.Length+2];
			int i;
			for(i=0;i<encipheredData.Length;i++)
				retValue[i] = encipheredData[i];
			// add the length of the string at the bottom of byte array which is a 
			// magic number to convert it normal later when we want to decrypt it back.
			short value = Convert.ToInt16(val.Length) ;
			// Add length to the last 2 bytes of the array
			retValue[retValue.Length -1] = Convert.ToByte(value);
			// The low-byte conversion above throws OverflowException when the length exceeds 255,
			// so the high byte written here is always 0.
			retValue[retValue.Length -2] = Convert.ToByte( value >> 8);
			
			// Always convert the bytes to ASCII character set. Otherwise it results in junk
			ConvertToString(retValue); 
			string tempStr = "";
			foreach(byte b in retValue)
				tempStr = tempStr +  Convert.ToInt64(b).ToString()+ ",";

			memStream.Close();
			// Drops the trailing comma.
			return tempStr.Remove(tempStr.Length-1,1);
		}
		//
		// Decrypt a string
		// 
		public static string Decrypt(string val)
		{
			// if the string is null or empty, then dont do anything to it.
			if(val == null || val == String.Empty || val=="UNDEFINED")
				return val;
			
			string result="";
			// Any failure is swallowed and an empty string is returned. This includes a
			// non-numeric token, a number outside 0 to 255, or fewer than two numbers. "UNDEFINED"
			// is returned unchanged.
			try
			{
			
				// convert string to byte array
				string[] arrStr = val.Split(new Char[] { ',' });
				byte[] encipheredData = new byte[arrStr.Length];
				int i=0;
				foreach(string str in arrStr)
				{
					long receivedByte = Convert.ToInt64(str);
					encipheredData[i] = Convert.ToByte(receivedByte);
					i++;
				}
			
				// get string length from last 2 bytes of the array
				short str_length = Convert.ToInt16( encipheredData[encipheredData.Length-1]);
				short str_length1 = Convert.ToInt16(encipheredData[encipheredData.Length-2] << 8);
				// Rebuilds the character count from the last two numbers, so "0,3" gives 3.
				int original_val_length = Convert.ToInt32(str_length | Convert.ToUInt16(str_length1));


				// create a new byte array without the 2 magic chars at the bottom.
				byte[] encipheredData1 = new byte[encipheredData.Length-2];
				for(int j=0;j<encipheredData1.Length;j++)
					encipheredData1[j] = encipheredData[j];

				
				MemoryStream memStream = new MemoryStream(encipheredData1);
				RijndaelManaged rm = new RijndaelManaged();
				rm.Padding = PaddingMode.Zeros;
				CryptoStream cryptStream = new CryptoStream(memStream,
					rm.CreateDecryptor(GetCryptKey(), GetCryptIV()), CryptoStreamMode.Read); 
				// Seek to the beginning of the MemoryStream
				memStream.Seek(0, SeekOrigin.Begin); 
				// Receive the encrypted data into the MemoryStream
				byte[] decipheredData = new byte[encipheredData1.Length];

				// The padding is not removed here, so "abc" yields 16 bytes, which is 8
				// characters. Substring then keeps the first 3.
				cryptStream.Read(decipheredData, 0, encipheredData1.Length);
				// convert the data received into a string (ASCII) .
				result = ConvertToString(decipheredData);
				// extract the encrypted string from the complete string which includes garbage value at the end
				result = result.Substring(0,original_val_length);
				cryptStream.Close();
				memStream.Close();
			}
			catch
			{
			}
			// finally return the string
			return result;
		}
		//helper method
		private static byte[] ConvertToBytes(string input)
		{
			// Two bytes per character, low byte first (UTF-16 little-endian), so 'A' gives 0x41,
			// 0x00.
			byte[] buffer = new byte[input.Length * 2];
			char[] charArray = input.ToCharArray(); //casting string to ToCharArray gives char[]
			int index = 0;
			foreach(char forLoopChar in charArray)
			{       
				ushort chrTwoBytes = (ushort)forLoopChar; //converts char to unsigned short
				ushort Byte1 = (ushort)(chrTwoBytes >> 8); //time shift by 8 bits out of 16bits
				byte Byte0 = (byte)(chrTwoBytes); //typecast removes 8-bit from right(LSB) the most significant bits
				byte Byte2 = (byte)Byte1; //typecast removes 8-bit from right(LSB) the most significant bits
				buffer[index] = Byte0;//fills up atleast 1 array element
				index++;
				buffer[index] = Byte2;//fills up second array element
				index++;
			} //end of for loop
			return buffer;
		}

		//helper method
		private static string ConvertToString(byte[] byteArray)
		{
			// Inverse of ConvertToBytes. An odd byte count reads past the end and throws
			// IndexOutOfRangeException.
			char[] stringChars = new char[byteArray.Length/2];
			int i = 0;
			for(int k=0; k<byteArray.Length; k++)
			{
				ushort value0 = Convert.ToUInt16(byteArray[k]); //unsigned short
				k++; //increment K Before compare
				ushort value1 = Convert.ToUInt16(byteArray[k]); // unchecked equivalent to Convert.ToUInt16(byte[k++]);
				value1<<=8; //time shift by 8 bits
				value0 = (ushort)(value0 |value1); //use of or
				stringChars[i] = (char)value0; //objectType to CharType conversion
				i++;
			}//end of for loop
			return new string(stringChars);
		}
				
		/// <summary>
		/// The key comes from the first 15 characters of LicenseKey. A shorter value throws
		/// ArgumentOutOfRangeException, and characters above 255 throw OverflowException. Changing
		/// LicenseKey makes every stored encrypted value unreadable.
		/// </summary>
		public static byte[] GetCryptKey()
		{
			string strKey =  GetKey("LicenseKey");
			char[] chars = strKey.ToCharArray(0,15);
			byte[] rueckgabe = new byte[chars.Length];
			int _i=0;
			foreach (char _char in chars)
			{
				rueckgabe[_i] = Convert.ToByte(_char);
				_i++;
				if (_i == 15)
					break;
			}
			return rueckgabe;
		}

		public static byte[] GetCryptIV()
		{
			// The IV is fixed, so changing it also makes existing values unreadable.
			return new byte[16]; // all zeros: the IV Globals decrypts with
		}
		#endregion
	}
}
