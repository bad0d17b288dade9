using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace elreNoNotifyConfig
{
	/// <summary>
	/// Main form of the notification service configuration utility.
	/// </summary>
	public class elreNoNotifyConfig : System.Windows.Forms.Form
	{
		PropertyGrid propertyGrid1;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public elreNoNotifyConfig()
		{
			InitializeComponent();
            propertyGrid1.SelectedObject = new Config();
		}
	
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			Application.Run(new elreNoNotifyConfig());
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.propertyGrid1 = new System.Windows.Forms.PropertyGrid();
            this.SuspendLayout();
            // 
            // propertyGrid1
            // 
            this.propertyGrid1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.propertyGrid1.LineColor = System.Drawing.SystemColors.ScrollBar;
            this.propertyGrid1.Location = new System.Drawing.Point(8, 8);
            this.propertyGrid1.Name = "propertyGrid1";
            this.propertyGrid1.Size = new System.Drawing.Size(382, 217);
            this.propertyGrid1.TabIndex = 0;
            // 
            // elreNoNotifyConfig
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(392, 228);
            this.Controls.Add(this.propertyGrid1);
            this.Name = "elreNoNotifyConfig";
            this.Text = "elreNo Notification Service Configuration Utility";
            this.ResumeLayout(false);

		}
		#endregion
	}

    /// <summary>
    /// Summary description for Config
    /// </summary>
    public class Config
    {

        public Config()
        {
        }

        #region Config Information

        /// <summary>
        /// Update the value at the Key
        /// </summary>
        /// <param name="strKeyName">the key name</param>
        /// <param name="strValue">the value to encrypt and store</param>
        void UpdateKey(string strKeyName, string strValue)
        {
            XmlDocument XmlDoc = new XmlDocument();
            XmlDoc.Load(AppDomain.CurrentDomain.BaseDirectory + @"elreNoNotification.exe.config");
            XmlNode node = XmlDoc.SelectSingleNode("configuration/appSettings");
            foreach (XmlNode xmlNode in node)
            {
                if (xmlNode.Attributes["key"].Value == strKeyName)
                {
                    xmlNode.Attributes["value"].Value = Encrypt(strValue);
                }
            }
            XmlDoc.Save(AppDomain.CurrentDomain.BaseDirectory + @"elreNoNotification.exe.config");
        }

        /// <summary>
        /// Return a value from the configuration file
        /// </summary>
        /// <param name="strKeyName">the key name</param>
        public static string GetKey(string strKeyName)
        {
            //Load Xml Config File
            XmlDocument XmlDoc = new XmlDocument();
            XmlDoc.Load(AppDomain.CurrentDomain.BaseDirectory + @"elreNoNotification.exe.config");
            XmlNode node = XmlDoc.SelectSingleNode("configuration/appSettings");
            foreach (XmlNode xmlNode in node)
            {
                if (xmlNode.Attributes["key"].Value == strKeyName)
                {
                    return xmlNode.Attributes["value"].Value;
                }
            }
            //not found, so add a placeholder
            XmlElement entry = XmlDoc.CreateElement("add");
            entry.SetAttribute("key", strKeyName);
            entry.SetAttribute("value", "162,158,227,84,90,8,196,83,226,99,157,193,253,139,195,145,23,232,141,138,176,171,81,41,181,37,82,181,80,91,172,9,0,15");
            node.AppendChild(entry);                    

            //Write config file
            XmlDoc.Save(AppDomain.CurrentDomain.BaseDirectory + @"elreNoNotification.exe.config");

            return entry.GetAttribute("value");
        }

        /// <summary>
        /// Database Connection string
        /// </summary>
        [Description("Database connection string.")]
        [Category("Database")]
        public string ConnectionString
        {
            get { return Decrypt(Config.GetKey("DBConnection")); }
            set { UpdateKey("DBConnection", value); }
        }

        #endregion

        #region Crypto Code

        /// <summary>
        /// Encrypt a string. Converts to an array of comma delimited bytes
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        static public string Encrypt(string val)
        {
            if (val == null || val == String.Empty)
                return val;
            MemoryStream ns = new MemoryStream();
            RijndaelManaged rij = new RijndaelManaged();
            rij.Padding = PaddingMode.Zeros;   //very important as well
            CryptoStream cs = new CryptoStream(ns, rij.CreateEncryptor(GetCryptKey(), GetCryptIV()), CryptoStreamMode.Write);
            byte[] inputAsBytes = ConvertToBytes(val); //convert our string into a byte array
            cs.Write(inputAsBytes, 0, inputAsBytes.Length);						//encrypt it
            cs.FlushFinalBlock();													//empty the buffer

            byte[] encypted = ns.ToArray();										//get our encrypted buffer
            byte[] encBuffer = new byte[encypted.Length + 2];							//make room for a two char length header
            for (int i = 0; i < encypted.Length; i++)
            {
                encBuffer[i] = encypted[i];						//save off our encrypted string
            }
            short len = Convert.ToInt16(val.Length);						//get length of string
            encBuffer[encBuffer.Length - 1] = Convert.ToByte(len);		//save 2 bytes representing our length at the end of the string
            encBuffer[encBuffer.Length - 2] = Convert.ToByte((len >> 8));

            /* encrypted val is weird since its a ton of unprintable chars, convert it to a byte array, 
                * joined with a seperator so we have a printable format to put into an XML attribute                
                */
            string out_str = "";
            foreach (byte b in encBuffer)
            {
                out_str += Convert.ToInt64(b).ToString() + ",";
            }
            ns.Close();

            return out_str.Remove(out_str.Length - 1, 1);
        }

        /// <summary>
        /// Decrypt our encrypted string to give us back the clear text version
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        static public string Decrypt(string val)
        {
            if (val == null || val == String.Empty)
                return val;
            string[] split = val.Split(',');	//split our string into an string array based on our delimiter
            byte[] outputBytes = new byte[split.Length];	//create our byte representation of our string with one space for each seperator found

            int index = 0;
            foreach (string s in split)					//loop through each element
            {
                long b = Convert.ToInt64(s);						//convert each element to a long
                outputBytes[index] = Convert.ToByte(b);	//convert the long to a byte
                index++;
            }

            string result = "";

            //Pull our length out of the end of our buffer
            short len1 = Convert.ToInt16(outputBytes[outputBytes.Length - 1]);
            short len2 = Convert.ToInt16((outputBytes[outputBytes.Length - 2] << 8));
            int real_len = Convert.ToInt32((len1 | Convert.ToUInt16(len2))); //convert 2 byte length into an integer

            byte[] cleaned = new byte[outputBytes.Length - 2];					//remove our length header from the buffer
            for (int i = 0; i < cleaned.Length; i++)
                cleaned[i] = outputBytes[i];

            //create memory stream and decrypt from our newly cleaned buffer
            MemoryStream ns = new MemoryStream(cleaned);
            RijndaelManaged rij = new RijndaelManaged();
            rij.Padding = PaddingMode.Zeros;	//very important
            CryptoStream cs = new CryptoStream(ns, rij.CreateDecryptor(GetCryptKey(), GetCryptIV()), CryptoStreamMode.Read);
            ns.Seek(0, SeekOrigin.Begin);
            byte[] output_val = new byte[cleaned.Length];
            cs.Read(output_val, 0, cleaned.Length);
            result = ConvertToString(output_val);

            /*
             * Resize using length we collected earlier, because we still have trash in our string
             * at this point because of Rijndael's proclivity to spit out chunks of 16 bytes, zero
             * filled.  This bites you if you store encrypted text in a database because its longer
             * by anywhere from 0-15 spaces of useless zero's
             * */
            result = result.Substring(0, real_len); //POW!  One extra char will kill you.

            //clean up before returning
            cs.Close();
            ns.Close();

            return result;
        }

        /// <summary>
		/// Converts our string data into 2 byte chars and stuffs them into an array of bytes for
		/// passing to our encryptor.  
		/// </summary>
		/// <param name="input">string to place into our byte buffer</param>
		/// <returns>array of bytes, format [0] byte0,[1] byte1[2]....[n] byten</returns>
		static private byte[] ConvertToBytes( string input )
		{
			/*
			 * If you don't do this, the encryption will fail with an exception about an
			 * invalid character in the string (it will contain ?'s).  Basically, our 8 bit byte
			 * is to small to handle unicode.
			 */
			byte[] outputBytes = new byte[input.Length * 2];
			char[] c = input.ToCharArray();
			int index = 0;
			foreach( char ch in c )
			{
				ushort test = (ushort)ch;				//throw our char into a 2byte integer
				ushort upper = (ushort)(test >> 8);		//get high bytes
				byte cast_char = (byte)test;			//get lower bytes
				byte cast_upper = (byte)upper;			
				outputBytes[index] = cast_char;			//store each 1 byte representation in our buffer
				index++;
				outputBytes[index] = cast_upper;
				index++;
			}
			return outputBytes;
		}

        /// <summary>
		/// This takes our byte representation of a string, makes us 16 bit chars and 
		/// returns them as a string.  Its the inverse of the above operation.
		/// </summary>
		/// <param name="byteArray">Our byte representation of a list of 16 bit chars</param>
		/// <returns>the converted string</returns>
		static private string ConvertToString( byte[] byteArray )
		{
			char[] output = new char[byteArray.Length / 2];	//resize because we have 2 the number of bytes to fill it
			int i = 0;
			for( int j = 0; j < byteArray.Length; j++ )
			{
				ushort lowBits = Convert.ToUInt16(byteArray[j]);	//get low bits
				j++;												//go past our current pointer							
				ushort highBits = Convert.ToUInt16(byteArray[j]);	//get high bits
				highBits <<= 8;										//swap so they fit in the top half
				lowBits |= highBits;								//or together into one 16 bit word
				output[i] = (char)lowBits;							//cast to char, store into a string
				i++;
			}
			return new string( output );
		}


        /// <summary>
        /// Generate the key we need to use for this specific instance of the encryption we are using
        /// </summary>
        /// <returns>an array of 15 bytes comprising our 15 character license key</returns>
        static public byte[] GetCryptKey()
        {
            string license_key = GetKey("LicenseKey");
            //chartobytes
            char[] keyChars = license_key.ToCharArray(0, 15);
            byte[] keyBytes = new byte[keyChars.Length];
            int index = 0;
            foreach (char ch in keyChars)
            {
                keyBytes[index] = Convert.ToByte(ch);
                index++;
                if (index == 15) //sanity check, only 15 allowed
                    break;
            }
            return keyBytes;
        }

        static public byte[] GetCryptIV()
        {
            return new byte[16]; // all zeros: the IV Globals decrypts with
        }


        #endregion
    }
}
