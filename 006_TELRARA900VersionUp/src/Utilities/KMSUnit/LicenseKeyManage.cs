using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security.Cryptography;

//add reference
using System.Management;
using System.Net.Sockets;
using System.Security;
using System.Text;
using Microsoft.Win32;
using TELRARA900UtilityTool.Utility;

namespace TELRARA900VersionUp.Utilities.KMSUnit
{
	/// <summary>
	/// The class for operating registry to save encrypted information
	/// </summary>
	public class LicenseKeyManage
	{
		#region Const
		//Const Variable for Registry
		/// <summary>
		/// Registry path(32bit OS)
		/// </summary>
		private const string SOFTWARE_PASS_32BIT = "SOFTWARE";
		/// <summary>
		/// Registry path(64bit OS)
		/// </summary>
		private const string SOFTWARE_PASS_64BIT = "SOFTWARE\\Wow6432Node";
		/// <summary>
		/// Made of compositing(Software)
		/// </summary>
		private const string START_DATE_USE_PASS = "\\miravio\\diskmng\\.4";
		/// <summary>
		/// This shares its subkey with START_DATE_USE_PASS, so the two values are told apart only
		/// by their value names.
		/// </summary>
		private const string SETUP_KEY_USE_PASS = "\\miravio\\diskmng\\.4";

		private const string START_DATE_USE_NAME = "num";
		private const string SETUP_KEY_USE_NAME = "num1";
		/// <summary>
		/// Encryption key for the date cipher
		/// </summary>
		private const string START_DATE_DECODE_KEY = "<START_DATE_DECODE_KEY>";
		/// <summary>
		/// Encryption key for the setup key
		/// </summary>
		private const string SETUP_KEY_DECODE_KEY = "<SETUP_KEY_DECODE_KEY>";

		private const string INSTALL_INFO_KEY = "ASM200_Constant";
		private const string INSTALL_INFO_MODELCODE = "ProductCode";
		private const string INSTALL_INFO_DESTINATIONSCODE = "RegionType";
		private const string INSTALL_INFO_ENCRYPTEDVERSION_KEY_NAME = "EncryptedVersion";
		private const string INSTALL_INFO_PRODUCTCATEGORY_KEY_NAME = "ProductCategory";

		/// <summary>
		/// Made of compositing(MPRInformation)
		/// </summary>
		private const string MPRD_INFO_USE_PASS = "\\Lorvolin\\ASM200";
		private const string MPRD_INFO_USE_NAME = "CREATEID";
		/// <summary>
		/// Made of compositing(ProductInformation)
		/// </summary>
		private const string PRODUCT_TYPE_PASS_NO = "\\Dradelin";
		/// <summary>
		/// Made of Compositing(SampleValidityInformation)
		/// </summary>
		private const string PRODUCT_TYPE_PASS_DAY = "\\Lorvolin\\ClientsInfo";
		/// <summary>
		/// Main Section by Product Type
		/// </summary>
		private const string MAIN_TYPE_NAME = "MAIN";
		/// <summary>
		/// Option section by Product Type
		/// </summary>
		private const string OPTION_TYPE_NAME = "OPTION";
		/// <summary>
		/// Option Section by Product Type(NUM)
		/// </summary>
		private const string OPTION_NUM_NAME = "NUM";
		/// <summary>
		/// Production category value
		/// </summary>
		private const string PRODUCT_VALUE = "product";
		/// <summary>
		/// Demonstration category value
		/// </summary>
		private const string DEMO_VALUE = "demo";
		/// <summary>
		/// Made of compositing(SetupkeyInformation)
		/// </summary>
		private const string SETUP_PASS = "Identities";
		private const string SETUP_NAME = "Default User ID";
		/// <summary>
		/// Cipher key
		/// </summary>
		private const string SETUP_DEFAULT_KEY = "<SETUP_DEFAULT_KEY>";
		private const string LICENCE_KEY = "LicenceUserID";
		#endregion
		#region menber variable

		private string _SoftwarePass = string.Empty;
		/// <summary>
		/// Limit on effectiveness(days)
		/// </summary>
		private const int SAMPLE_DAYS = 90;
		/// <summary>
		/// Registration key information
		/// </summary>
		private List<RegistKeyInfoMain> _lRegistKeyInfoMain = new List<RegistKeyInfoMain>();
		private List<RegistKeyInfoOption> _lRegistKeyInfoOption = new List<RegistKeyInfoOption>();
		/// <summary>
		/// Installation information
		/// </summary>
		private InstallationInfo _instrallationInfo;
		/// <summary>
		/// Starting the calculation date
		/// </summary>
		private DateTime _startDate;
		/// <summary>
		/// MAC address of PC information
		/// </summary>
		private string _strMACaddressInfo;
		/// <summary>
		/// IP Address PC information
		/// </summary>
		private string _strIPaddressInfo;
		/// <summary>
		/// MPRD Information
		/// </summary>
		private string _strMPRIDInfo;
		/// <summary>
		/// Constant name of general-purpose registration key
		/// / Used to create a registration key for 13 5 to 18
		/// </summary>
		private string destCode = string.Empty;
		
		/// <summary>
		/// WV-TELRARA900(10bitCam)
		/// </summary>
		private string modelCodeTelrara900 = string.Empty;
		/// <summary>
		/// WV-ASFE901(Channel license)
		/// </summary>
		private string modelCodeAsfe901 = string.Empty;
		/// <summary>
		/// WV-ASFE904(Channel license 4)
		/// </summary>
		private string modelCodeAsfe904 = string.Empty;
		/// <summary>
		/// WV-ASMF900(Maintenance license)
		/// </summary>
		private string modelCodeAsmf900 = string.Empty;
		

		/// <summary>
		/// WV-TELRARA900(10bitCam) for NA
		/// </summary>
		private string modelCodeTelrara900W = string.Empty;
		/// <summary>
		/// WV-ASFE901(Channel license) for NA
		/// </summary>
		private string modelCodeAsfe901W = string.Empty;
		/// <summary>
		/// WV-ASFE904(Channel license) for NA
		/// </summary>
		private string modelCodeAsfe904W = string.Empty;

		/// <summary>
		/// WV-ASFE9000(200ch license)
		/// </summary>
		private string modelCodeAsfe9000 = string.Empty;
		/// <summary>
		/// WV-ASFE9001(100ch license)
		/// </summary>
		private string modelCodeAsfe9001 = string.Empty;
		/// <summary>
		/// WV-ASFE9005(50ch license)
		/// </summary>
		private string modelCodeAsfe9005 = string.Empty;
		/// <summary>
		/// WV-ASFE9010(24ch license)
		/// </summary>
		private string modelCodeAsfe9010 = string.Empty;
		/// <summary>
		/// WV-ASFE9150(10ch license)
		/// </summary>
		private string modelCodeAsfe9150 = string.Empty;
		/// <summary>
		/// WV-ASFE9000(200ch license) for NA
		/// </summary>
		private string modelCodeAsfe9000W = string.Empty;
		/// <summary>
		/// WV-ASFE9001(100ch license) for NA
		/// </summary>
		private string modelCodeAsfe9001W = string.Empty;
		/// <summary>
		/// WV-ASFE9005(50ch license) for NA
		/// </summary>
		private string modelCodeAsfe9005W = string.Empty;
		/// <summary>
		/// WV-ASFE9010(24ch license) for NA
		/// </summary>
		private string modelCodeAsfe9010W = string.Empty;
		/// <summary>
		/// WV-ASFE9150(10ch license) for NA
		/// </summary>
		private string modelCodeAsfe9150W = string.Empty;

		/// <summary>
		/// Is it possible to read and write the registry
		/// </summary>
		private bool _registryAccessReady = false;

		//20130311 for TELRARA900
		private const string DEMO_REGISTKEY_ASM970 = "0000001000000001";
		private const string DEMO_REGISTKEY_ASE901 = "0000003000000001";
		private const string DEMO_REGISTRATIONNO_ASM970 = "001000001000";
		private const string DEMO_REGISTRATIONNO_ASE902 = "001000003000";

		#endregion
		#region enum
		//Select option functions
		/// <summary>
		/// Value of function of Option licence
		/// </summary>
		public enum OptionFunction
		{
			/// <summary>
			/// None
			/// </summary>
			None = 0,
			/// <summary>
			/// Fire Alarm
			/// </summary>
			FireAlarm = 1,
			/// <summary>
			/// Camera channel expansion function
			/// </summary>
			CameraCh = 2,
			/// <summary>
			/// Year maintenance section
			/// </summary>
			YearMainte = 3,
		}
		/// <summary>
		/// Value of category of version
		/// </summary>
		public enum Category
		{
			/// <summary>
			/// None
			/// </summary>
			None = 0,
			/// <summary>
			/// Rertail
			/// </summary>
			Retail = 1,
			/// <summary>
			/// Demo
			/// </summary>
			Demo = 2,
		}
		/// <summary>
		/// Value of destination
		/// </summary>
		public enum Destinations
		{
			/// <summary>
			/// None
			/// </summary>
			None = -1,
			/// <summary>
			/// Japan
			/// </summary>
			Japan = 0,
			/// <summary>
			/// America
			/// </summary>
			America = 1,
			/// <summary>
			/// Europe
			/// </summary>
			Europe = 2,
			/// <summary>
			/// China
			/// </summary>
			China = 3,
			/// <summary>
			/// Lack
			/// </summary>
			Lack = 4,
			/// <summary>
			/// Particular
			/// </summary>
			Particular = 5,
			/// <summary>
			/// Global
			/// </summary>
			Global = 6,
		}
		/// <summary>
		/// Value of category of software
		/// </summary>
		public enum SoftCategory
		{
			/// <summary>
			/// None
			/// </summary>
			None = 0,
			/// <summary>
			/// ASM970
			/// </summary>
			Asm970 = 1,
			/// <summary>
			/// ASC970
			/// </summary>
			Asc970 = 2,
			/// <summary>
			/// TELRARA900
			/// </summary>
			Telrara900 = 3,
		}
		/// <summary>
		/// Classification of setting(to Registstry)
		/// </summary>
		public enum RegistSetting
		{
			/// <summary>
			/// Registration value of MainRetail(MIRAVIO)
			/// </summary>
			MainRetail = 0,
			/// <summary>
			/// Registration value of MainDemo(ASP)
			/// </summary>
			MainDemo = 1,
			/// <summary>
			/// Registration value of OptionRetail(MIRAVIO)
			/// </summary>
			OptionRetail = 2,
			/// <summary>
			/// Registration value of OptionDemo(ASP)
			/// </summary>
			OptionDemo = 3,
			/// <summary>
			///Registration value of the option quantity(MIRAVIO)
			/// </summary>
			OptionNum = 4,
			/// <summary>
			/// Registration value of the start date(MIRAVIO)
			/// </summary>
			StartDate = 5,
			/// <summary>
			/// Setup registration key value(MIRAVIO)
			/// </summary>
			SetupKey = 6,
		}
		/// <summary>
		/// Is there registration
		/// </summary>
		public enum RegistrationExistence
		{
			/// <summary>
			/// None
			/// </summary>
			None = 0,
			/// <summary>
			/// Registered
			/// </summary>
			Registed = 1,
		}
		/// <summary>
		/// Value of classification settings
		/// </summary>
		public enum ReloadMethod
		{
			/// <summary>
			/// Add - Main, Option, Num
			/// </summary>
			Add = 0,
			/// <summary>
			/// Reload - Main, Option, Num
			/// </summary>
			Reload = 1,
		}
		#endregion

		#region property
		/// <summary>
		/// Installation information
		/// </summary>
		public InstallationInfo InstallationInfo
		{
			get
			{
				return _instrallationInfo;
			}
			set
			{
				_instrallationInfo = value;
			}
		}
		/// <summary>
		/// Starting the calculation date
		/// </summary>
		public DateTime StartDate
		{
			get
			{
				return _startDate;
			}
			set
			{
				_startDate = value;
			}
		}
		/// <summary>
		/// Transferring the MAC address
		/// </summary>
		public string MACaddressInfo
		{
			get
			{
				return _strMACaddressInfo;
			}
			set
			{
				_strMACaddressInfo = value;
			}
		}
		public string IPaddressInfo
		{
			get
			{
			    return _strIPaddressInfo;
			}
			set
			{
			    _strIPaddressInfo = value;
			}
		}
		/// <summary>
		/// Transferring the MPR ID
		/// </summary>
		public string MPRIDInfo
		{
			get
			{
				return _strMPRIDInfo;
			}
			// A value assigned here is used as is. CheckRegistKeyIntegrity checks only its length
			// and its last four characters.
			set
			{
				_strMPRIDInfo = value;
			}
		}
		/// <summary>
		/// Public registration key information(Main)
		/// </summary>
		public List<RegistKeyInfoMain> RegistKeyInfoMain
		{
			get
			{
				return _lRegistKeyInfoMain;
			}
			set
			{
				_lRegistKeyInfoMain = value;
			}
		}
		/// <summary>
		/// Registration MAIN information
		/// </summary>
		public RegistKeyInfoMain RegistKeyInfoMainRegisted
		{
			get
			{
				// The first registered entry in list order is returned. When none is registered, a
				// new empty instance is returned instead of null.
				foreach (RegistKeyInfoMain r in _lRegistKeyInfoMain)	
				{
					if (r.RegistrationExistence == (int)RegistrationExistence.Registed)
					{
						return r;
					}
				}
				return new RegistKeyInfoMain();
			}
		}
		/// <summary>
		/// Public registration key information(Option)
		/// </summary>
		public List<RegistKeyInfoOption> RegistKeyInfoOption
		{
			get
			{
				return _lRegistKeyInfoOption;
			}
			set
			{
				_lRegistKeyInfoOption = value;
			}
		}
		/// <summary>
		/// Is it possible to read and write the registry
		/// </summary>
		public bool RegistryAccessReady{get{return _registryAccessReady;}}
		#endregion

		#region method
		/// <summary>
		/// Singleton Instance
		/// </summary>
		private static LicenseKeyManage instance;
		/// <summary>
		/// Function to generate singleton instances
		/// </summary>
		public static LicenseKeyManage Instance
		{
			get
			{
				// The instance is created lazily on first access and then reused for all later
				// calls.
				if (instance == null)
				{
					instance = new LicenseKeyManage();
				}
				return instance;
			}
		}
		/// <summary>
		/// Encryption function
		/// </summary>
		/// <param name="str">Encryption Target String</param>
		/// <param name="Key">Key for encryption</param>
		/// <returns>Encrypted string</returns>
		public string EncryptText(string str,byte[] Key)
		{
			try
			{
				// The same bytes are used as the DES key and the IV. DES needs an 8-byte key, so
				// any other length throws and the method returns an empty string.
				DESCryptoServiceProvider des = new DESCryptoServiceProvider();
				des.Key = Key;
				des.IV = Key;
				//
				byte[] xBuff = Encoding.UTF8.GetBytes(str);
				ICryptoTransform encrypto = des.CreateEncryptor();
				byte[] cryptBuf;
				cryptBuf = encrypto.TransformFinalBlock(xBuff, 0, xBuff.Length);
				encrypto.Dispose();
				// With the default PKCS7 padding, the ciphertext is a whole number of 8-byte
				// blocks. A 10-byte UTF-8 input gives 16 bytes, which is 24 Base64 characters.
				return Convert.ToBase64String(cryptBuf);
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex.Message);
				return string.Empty;
			}

		}

		/// <summary>
		/// decoding function
		/// </summary>
		/// <param name="bcrypt">Ciphertext</param>
		/// <param name="Key">Key for decryption</param>
		/// <returns>Decrypted string</returns>
		public string DecryptText(byte[] bcrypt,byte[] Key)
		{
			try
			{
				DESCryptoServiceProvider des = new DESCryptoServiceProvider();
				des.Key = Key;
				des.IV = Key;
				ICryptoTransform decrypto = des.CreateDecryptor();
				byte[] decrBuf;
				// The input is raw ciphertext bytes, so text from EncryptText must be
				// Base64-decoded first. A wrong key or damaged data usually fails the padding
				// check and ends in the catch.
				decrBuf = decrypto.TransformFinalBlock(bcrypt, 0, bcrypt.Length);
				decrypto.Dispose();
				return Encoding.UTF8.GetString(decrBuf);

			}
			catch(Exception ex)
			{
				Console.WriteLine(ex.Message);
				// An empty result is returned both for a failure and for an encrypted empty
				// string, so an empty result cannot tell the two apart.
				return string.Empty;
			}
		}

		/// <summary>
		///Decodes the registration key and returns true when its format is valid
		/// </summary>
		/// <param name="strRegistKey">Encrypted registration key</param>
		/// <param name="RegistrationNo">Decrypted registration number</param>
		/// <param name="strModelCode">Decrypted model code</param>
		/// <param name="strSeqCode">Decrypted sequence code</param>
		/// <param name="strMacAddress">Decrypted MAC address part</param>
		/// <returns></returns>
		public bool GetCheckRegistKeyInfo(string strRegistKey, ref string RegistrationNo, ref string strModelCode, ref string strSeqCode, ref string strMacAddress)
		{

			try
			{
				// A key must be exactly 16 characters: eight head digits, two digits that carry
				// the checksum, and six trailing digits.
				if (strRegistKey.Length != 16)
				{
					return false;
				}

				//Get a checksum of the last 6characters of the registration key
				string strCS5 = strRegistKey.Substring(10, 1);
				string strCS4 = strRegistKey.Substring(11, 1);
				string strCS3 = strRegistKey.Substring(12, 1);
				string strCS2 = strRegistKey.Substring(13, 1);
				string strCS1 = strRegistKey.Substring(14, 1);
				string strCS0 = strRegistKey.Substring(15, 1);
				int num1, num2, num3, num4, num5;
				int num0 = 0;
				int nSum = 0;
				// Each of the last six characters must be a single decimal digit, so the sum lies
				// between 0 and 54. If any of them is not a digit, nSum stays 0, and the later
				// decimal conversion of the rebuilt string throws, so the key is rejected in the
				// catch.
				if (int.TryParse(strCS5, out num1) && int.TryParse(strCS4, out num2) &&
					int.TryParse(strCS3, out num3) && int.TryParse(strCS2, out num4) &&
					int.TryParse(strCS1, out num5) && int.TryParse(strCS0, out num0))
				{
					nSum = num1 + num2 + num3 + num4 + num5 + num0;
				}
				if (nSum < 0 || nSum > 54)
				{
					return false;
				}

				//Subtract the checksum from the 2 digits at position 8
				string strEncRegist8 = strRegistKey.Substring(8, 2);
				int num8 = 0;
				int regNum1 = 0;
				if (int.TryParse(strEncRegist8, out num8))
				{
					// This undoes the generator, which added the digit sum to these two digits.
					// With the key tail "45345678", the digits 3+4+5+6+7+8 sum to 33, and 45-33
					// restores 12. If positions 8-9 are not digits, regNum1 stays 0 and decoding
					// continues with "00".
					regNum1 = num8 - nSum;
				}
				if (regNum1 < 0 || regNum1 > 99)
				{
					return false;
				}

				//Get a numeric 16
				string strRegistNum = strRegistKey.Substring(0, 8) + regNum1.ToString("00") + strRegistKey.Substring(10, 6);

				//33-48bit numeric (32bit), stores 49-64bit number (32bit)
				string str32H = strRegistNum.Substring(0, 8);//header32bit
				string str32L = strRegistNum.Substring(8, 8);//latter32bit
				// The rebuilt 16 digits are split into two 8-digit decimal halves. Each half
				// stands for one 6-hex-digit half of the registration number.
				int n32SectionH = Convert.ToInt32(str32H, 10);
				int n32SectionL = Convert.ToInt32(str32L, 10);
				// A leading '-' parses as a negative number, which this range check rejects.
				if (n32SectionH < 0 || n32SectionH > 99999999 || n32SectionL < 0 || n32SectionL > 99999999)
				{
					return false;
				}

				// Only the first 24 binary characters, three bytes, are read below. A half
				// therefore round-trips only when it is at most 16777215 (0xFFFFFF), which is the
				// largest value the generator can produce.
				string strBinaryH = Convert.ToString(n32SectionH, 2).PadLeft(24, '0');
				string strBinaryL = Convert.ToString(n32SectionL, 2).PadLeft(24, '0');

				//Rotate bits back
				string strResult = string.Empty;

				//Header
				int nStart = 0;
				for (int i = 0; i < 3; i++)
				{
					string subString = strBinaryH.Substring(nStart, 8);
					// Each byte is rotated left by one bit, which undoes the one-bit right
					// rotation in GetRegistKeyFromRegistrationNo. For example, 10000001 becomes
					// 00000011 and is emitted as the hex pair "03".
					string strNewSubString = subString.Substring(1, 7) + subString.Substring(0, 1);
					int numSLH = 0;
					int numSUH = 0;
					string strSubSLH = strNewSubString.Substring(0, 4);
					string strSubSUH = strNewSubString.Substring(4, 4);
					numSLH = Convert.ToInt32(strSubSLH, 2);
					string strElementSLH = Convert.ToString(numSLH, 16);
					numSUH = Convert.ToInt32(strSubSUH, 2);
					string strElementSUH = Convert.ToString(numSUH, 16);
					strResult = strResult + strElementSLH + strElementSUH;
					nStart = nStart + 8;
				}
				//Latter
				int nStart2 = 0;
				for (int i = 0; i < 3; i++)
				{
					string subString = strBinaryL.Substring(nStart2, 8);
					string strNewSubString = subString.Substring(1, 7) + subString.Substring(0, 1);
					int numSLL = 0;
					int numSUL = 0;
					string strSubSLL = strNewSubString.Substring(0, 4);
					string strSubSUL = strNewSubString.Substring(4, 4);
					numSLL = Convert.ToInt32(strSubSLL, 2);
					string strElementSLL = Convert.ToString(numSLL, 16);
					numSUL = Convert.ToInt32(strSubSUL, 2);
					string strElementSUL = Convert.ToString(numSUL, 16);
					strResult = strResult + strElementSLL + strElementSUL;
					nStart2 = nStart2 + 8;
				}
				// Convert.ToString(n, 16) gives lowercase digits, so the result is uppercased. The
				// MAC comparison in CheckRegistKeyIntegrity is case-sensitive.
				RegistrationNo = strResult.ToUpper();
				string strGetModelCode = string.Empty;
				string strGetSeqCode = string.Empty;
                string strGetMacAddress = string.Empty;
				// The registration number is always 12 characters here, so all three extractions
				// fill their outputs. The ref outputs are assigned only when the key passes the
				// checks above, and otherwise they keep their incoming values.
				if (GetModelCodeFromRegistrationNo(RegistrationNo, ref strGetModelCode))
				{
					//Get the model code value
					strModelCode = strGetModelCode;
				}
				if (GetSeqCodeFromRegistrationNo(RegistrationNo, ref strGetSeqCode))
				{
					//Get the sequence code value
					strSeqCode = strGetSeqCode;
				}
                if (GetMacAddressFromRegistrationNo(RegistrationNo, ref strGetMacAddress))
                {
                    //Get the MacAddress code value
                    strMacAddress = strGetMacAddress;
                }
				return true;
			}
			catch
			{
			    return false;
			}
		}

		/// <summary>
		///Returns true when the MAC address matches the MPR ID and the model code is registered
		/// </summary>
		/// <param name="strModelCode">Model code</param>
		/// <param name="strMacAddress">MAC address</param>
		/// <param name="CheckLicence">Main license true, false option licence(out)</param>
		/// <param name="category">category(out)</param>
		/// <param name="strModelName">Model name(out)</param>
		/// <returns></returns>
		public bool CheckRegistKeyIntegrity(string strModelCode, string strMacAddress, ref bool CheckLicence, ref int category, ref string strModelName)
		{
			try
			{
				//Determine whether the consistency of the MPR ID
				if (!string.IsNullOrEmpty(_strMPRIDInfo))
				{
					if (_strMPRIDInfo.Length == 16)
					{
						// MPR ID characters 12-15 are the last four characters of the 8-character
						// MAC part stored by CreateMPRIDInfo. These are the last four hex digits
						// of a 12-digit client MAC address.
						string strMPRMacAddress = _strMPRIDInfo.Substring(12, 4);
						if (strMacAddress != strMPRMacAddress)
						{
							return false;
						}
					}
					else
					{
						return false;
					}
				}
				else
				{
					return false;
				}
				//Main License Check
				string strProductNo = string.Empty;
				int intCategory = 0;
				int intRecord = 0;
				int intDestinations = 0;
				// The main-license table is tried before the option table, so a code present in
				// both is reported as a main license. On failure the ref outputs are left
				// unchanged.
				if (GetMainInfoFromModelCode(strModelCode, ref strProductNo, ref intCategory, ref intRecord, ref intDestinations))
				{
					CheckLicence = true;
					category = intCategory;
					strModelName = strProductNo;
					return true;
				}

				string strProductNoOption = string.Empty;
				int intCategoryOption = 0;
				int intFunction = 0;
				int intDestinationsOption = 0;
				if (GetOptionInfoFromModelCode(strModelCode, ref strProductNoOption, ref intCategoryOption, ref intFunction, ref intDestinationsOption))
				{
					CheckLicence = false;
					category = intCategoryOption;
					strModelName = strProductNoOption;
					return true;

				}
				return false;
			}
			catch
			{
			    return false;
			}

		}


		/// <summary>
		///Process to create the necessary information from the MAC address and the MPR ID
		/// </summary>
		/// <param name="strASCMacAddress">MAC address(By using the MAC address which was obtained from the client)</param>
		/// <param name="destCode">destination</param>
		public bool CreateMPRIDInfo(string strASCMacAddress, string destCode)
		{
			//MAC address of client
			string strMacAddress = string.Empty;
			//Default value
			string strAscDateZone = string.Empty;
			//Fixed value
			string strTypeCode =string.Empty;

			//Overseas setting value
			string strRegionCode = string.Empty;

			try
			{
				// The argument needs at least 12 characters. The characters 4-11 are taken, which
				// is the last 8 hex digits of a 12-digit PhysicalAddress string such as
				// "001A2B3C4D5E". A shorter argument throws, and the method returns false.
				strMacAddress = strASCMacAddress.Substring(4,8);

				strAscDateZone = "00";
				strTypeCode = "00";
				// The ID reaches 16 characters only when the region code is 2 characters.
				// CheckRegistKeyIntegrity rejects any other length. This parameter hides the
				// destCode field, so the field used by the product lookups is not changed here.
				strRegionCode = destCode;

				//MPR informationacquisition(MPR ID  have 16 digits)
				//strMacAddress(8digits),strTypeCode(0-99),strDevDate(0-99),strRegionCode(0-99)
				//--------------------------------------------------
				//MPR informationduring installation//開発用MPR情報
				//1 7：Concatenation
				string strTemp = strAscDateZone + strTypeCode + strRegionCode + strMacAddress;
				//8 17：Total of the hexadecimal two-digit unit until
				int total = Convert.ToInt32(strTemp.Substring(0, 2), 16) + Convert.ToInt32(strTemp.Substring(2, 2), 16) +
					Convert.ToInt32(strTemp.Substring(4, 2), 16) + Convert.ToInt32(strTemp.Substring(6, 2), 16) +
					Convert.ToInt32(strTemp.Substring(8, 2), 16) + Convert.ToInt32(strTemp.Substring(10, 2), 16) +
					Convert.ToInt32(strTemp.Substring(12, 2), 16);
				//16：CheckSum of the value of hexadecimal(backward 2 digits only)
				string strCheckSum = Convert.ToString(total, 16);
				// The seven hex bytes are summed, and the last two hex digits are kept. For
				// example, the region "01" with the MAC part "1A2B3C4D" gives 00+00+01+1A+2B+3C+4D
				// = 0xCF, so the ID is "CF0000011A2B3C4D". A total below 0x10 converts to one
				// digit, the Substring throws, and false is returned.
				string strMPRCheckSum = strCheckSum.Substring(strCheckSum.Length - 2, 2).ToUpper();
				//17 ：Concatenate the characters(the final MPR ID)
				string strResult = strMPRCheckSum + strAscDateZone + strTypeCode + strRegionCode + strMacAddress;
				// _strMPRIDInfo is replaced only on success. On failure the previous ID remains.
				_strMPRIDInfo = strResult;

				return true;
			}
			catch
			{
			    return false;
			}

		}

		
		/// <summary>
		/// Registration key determines whether the model code
		/// </summary>
		/// <param name="strRegistrationKey">Registration key(encrypted)</param>
		/// <param name="strLicenseName">License Name</param>
		/// <param name="chNum">Number of channels</param>
		/// <returns></returns>
		public bool GetLicenseNameFromRegsirationKey(string strRegistrationKey, ref string strLicenseName,ref short chNum)
		{
			bool bRet = false;
			string strModelCode = string.Empty;
			string strRegistrationNo = string.Empty;
			string strSeqCode = string.Empty;
			string strMacAddress = string.Empty;
			if (GetCheckRegistKeyInfo(strRegistrationKey, ref strRegistrationNo, ref strModelCode, ref strSeqCode, ref strMacAddress))
			{
				if (strModelCode == this.modelCodeTelrara900 || strModelCode == this.modelCodeTelrara900W)
				{
					strLicenseName = "Base license";
					chNum = 4;
				}
				else if (strModelCode == this.modelCodeAsfe901 || strModelCode == this.modelCodeAsfe901W)
				{
					strLicenseName = "CH license";
					chNum = 1;
				}
				else if (strModelCode == this.modelCodeAsfe904 || strModelCode == this.modelCodeAsfe904W)
				{
					strLicenseName = "CH license";
					chNum = 4;
				}
				else if (strModelCode == this.modelCodeAsmf900)
				{
					strLicenseName = "Maintenance license";
					chNum = 0;
				}
				else if(strModelCode == this.modelCodeAsfe9000 || strModelCode == this.modelCodeAsfe9000W)
				{
					// For the licenses named from settings, chNum is not assigned and keeps the
					// caller's value.
					strLicenseName = Properties.Settings.Default.ASFE9000_LIC_NAME;
				}
				else if (strModelCode == this.modelCodeAsfe9001 || strModelCode == this.modelCodeAsfe9001W)
				{
					strLicenseName = Properties.Settings.Default.ASFE9001_LIC_NAME;
				}
				else if (strModelCode == this.modelCodeAsfe9005 || strModelCode == this.modelCodeAsfe9005W)
				{
					strLicenseName = Properties.Settings.Default.ASFE9005_LIC_NAME;
				}
				else if (strModelCode == this.modelCodeAsfe9010 || strModelCode == this.modelCodeAsfe9010W)
				{
					strLicenseName = Properties.Settings.Default.ASFE9010_LIC_NAME;
				}
				else if (strModelCode == this.modelCodeAsfe9150 || strModelCode == this.modelCodeAsfe9150W)
				{
					strLicenseName = Properties.Settings.Default.ASFE9150_LIC_NAME;
				}
				else
				{
				}
				// This returns true whenever the key decodes, even for a model code that matches
				// none of the branches. In that case strLicenseName and chNum keep their incoming
				// values.
				bRet = true;
			}

			return bRet;
		}
		#endregion

		#region private method
		/// <summary>
		/// Acquisition model code from a registration number
		/// </summary>
		/// <param name="strRegistrationNo">Registration number</param>
		/// <param name="strModelCode">Model code(out)</param>
		/// <returns></returns>
		private bool GetModelCodeFromRegistrationNo(string strRegistrationNo, ref string strModelCode)
		{
			bool bRet = false;
			//Layer 0-1 and 8-9 of the registration number left and right transposition
			string strMid89 = string.Empty;
			string strMid34 = string.Empty;
			string strMid01 = string.Empty;
			string strMid23 = string.Empty;
			try
			{
				//Registration number format check
				if (strRegistrationNo.Length != 12)
				{
					return false;
				}
				// The model code is read from registration-number characters 8, 3, 9 and 2, in
				// that order. For "ABCDEFGHIJKL" it is "IDJC". The model, sequence and MAC-part
				// readers together use each of the 12 positions exactly once, so moving a position
				// in one reader changes the others' layout too.
				strMid89 = strRegistrationNo.Substring(8, 1);
				strMid34 = strRegistrationNo.Substring(3, 1);
				strMid01 = strRegistrationNo.Substring(9, 1);
				strMid23 = strRegistrationNo.Substring(2, 1);

				strModelCode = strMid89 + strMid34 + strMid01 + strMid23;
				bRet = true;
			}
			catch
			{
			    bRet = false;
			}
			return bRet;
		}

		/// <summary>
		/// Acquisition sequence code from registration number
		/// </summary>
		/// <param name="strRegistrationNo">Registration number</param>
		/// <param name="strSeqCode">Sequence code(out)</param>
		/// <returns></returns>
		private bool GetSeqCodeFromRegistrationNo(string strRegistrationNo, ref string strSeqCode)
		{
			bool bRet = false;
			//Layer0-1 and 10-11 of the registration number left and right transposition
			string strMid1011 = string.Empty;
			string strMid10 = string.Empty;
			string strMid01 = string.Empty;
			string strMid67 = string.Empty;
			try
			{
				//Registration number format check
				if (strRegistrationNo.Length != 12)
				{
					return false;
				}
				// The sequence code is read from characters 11, 10, 1 and 6. For "ABCDEFGHIJKL" it
				// is "LKBG".
				strMid1011 = strRegistrationNo.Substring(11, 1);
				strMid10 = strRegistrationNo.Substring(10, 1);
				strMid01 = strRegistrationNo.Substring(1, 1);
				strMid67 = strRegistrationNo.Substring(6, 1);

				strSeqCode = strMid1011 + strMid10 + strMid01 + strMid67;
				bRet = true;
			}
			catch
			{
			    bRet = false;
			}
			return bRet;
		}

        /// <summary>
        /// Acquisition MAC address part from registration number
        /// </summary>
        /// <param name="strRegistrationNo">Registration number</param>
        /// <param name="strMacAddress">MAC address part(out)</param>
        /// <returns></returns>
        private bool GetMacAddressFromRegistrationNo(string strRegistrationNo, ref string strMacAddress)
        {
            bool bRet = false;
            string strMac1011 = string.Empty;
            string strMac10 = string.Empty;
            string strMac01 = string.Empty;
            string strMac67 = string.Empty;
            try
            {
                //Registration number format check
                if (strRegistrationNo.Length != 12)
                {
                    return false;
                }
                // The MAC part is read from characters 5, 4, 7 and 0. For "ABCDEFGHIJKL" it is
                // "FEHA". CheckRegistKeyIntegrity compares it with characters 12-15 of the MPR ID.
                strMac1011 = strRegistrationNo.Substring(5, 1);
                strMac10 = strRegistrationNo.Substring(4, 1);
                strMac01 = strRegistrationNo.Substring(7, 1);
                strMac67 = strRegistrationNo.Substring(0, 1);

                strMacAddress = strMac1011 + strMac10 + strMac01 + strMac67;
                bRet = true;
            }
            catch
            {
                bRet = false;
            }
            return bRet;
        }

		/// <summary>
		/// Product number of acquisition information for the main license of a model code
		/// </summary>
		/// <param name="strModelCode">Model code</param>
		/// <param name="strProductNo">Product number(out)</param>
		/// <param name="intCategory">Category value of model code(out)</param>
		/// <param name="intSoftCategory">Software category(out)</param>
		/// <param name="intDestinations">Destination(out)</param>
		/// <returns></returns>
		private bool GetMainInfoFromModelCode(string strModelCode, ref string strProductNo, ref int intCategory, ref int intSoftCategory, ref int intDestinations)
		{
			bool bResult = true;
			int nDest = -1;

			//Question whether a matching model codes
			if (strModelCode == this.modelCodeTelrara900||strModelCode== this.modelCodeTelrara900W)
			{
				try
				{
					// destCode is parsed as hexadecimal and matched against Destinations, so "05"
					// selects Particular. Lack (4) and any other value have no product number and
					// return false. An unparseable code ends in the catch.
					nDest = Convert.ToInt32(destCode, 16);
					switch (nDest)
					{
						case (int)LicenseKeyManage.Destinations.Japan:
							strProductNo = "WV-TELRARA900";
							intCategory = (int)LicenseKeyManage.Category.Retail;
							intSoftCategory = (int)LicenseKeyManage.SoftCategory.Telrara900;
							intDestinations = nDest;
							break;
						case (int)LicenseKeyManage.Destinations.America:
							strProductNo = "WV-TELRARA900P";
							intCategory = (int)LicenseKeyManage.Category.Retail;
							intSoftCategory = (int)LicenseKeyManage.SoftCategory.Telrara900;
							intDestinations = nDest;
							break;
						case (int)LicenseKeyManage.Destinations.Europe:
							strProductNo = "WV-TELRARA900E";
							intCategory = (int)LicenseKeyManage.Category.Retail;
							intSoftCategory = (int)LicenseKeyManage.SoftCategory.Telrara900;
							intDestinations = nDest;
							break;
						case (int)LicenseKeyManage.Destinations.China:
							strProductNo = "WV-TELRARA900/CH";
							intCategory = (int)LicenseKeyManage.Category.Retail;
							intSoftCategory = (int)LicenseKeyManage.SoftCategory.Telrara900;
							intDestinations = nDest;
							break;
						case (int)LicenseKeyManage.Destinations.Particular:
							strProductNo = "WV-TELRARA900R";
							intCategory = (int)LicenseKeyManage.Category.Retail;
							intSoftCategory = (int)LicenseKeyManage.SoftCategory.Telrara900;
							intDestinations = nDest;
							break;
						case (int)LicenseKeyManage.Destinations.Global:
							strProductNo = "WV-TELRARA900";
							intCategory = (int)LicenseKeyManage.Category.Retail;
							intSoftCategory = (int)LicenseKeyManage.SoftCategory.Telrara900;
							intDestinations = nDest;
							break;
						default:
							bResult = false;
							break;
					}
					// The suffix is added only after a destination matched, so a failed lookup
					// never returns a product number with only "W" in it.
					if (bResult && strModelCode == this.modelCodeTelrara900W)
					{
						strProductNo = strProductNo + "W";
					}
				}
				catch
				{
				    bResult = false;
				}
			}
			else
			{
				bResult = false;
			}
			return bResult;
		}

		/// <summary>
		/// Determines whether the model code of the main license, it returns the product number corresponding
		/// </summary>
		/// <param name="strModelCode">Model code</param>
		/// <param name="strProductNo">Product number</param>
		/// <returns></returns>
		public bool GetProductNoFromModelCode(string strModelCode, ref string strProductNo)
		{
			int intCategory = 0;
			int intSoftCategory = 0;
			int intDestinations = 0;
			if (GetMainInfoFromModelCode(strModelCode, ref strProductNo, ref intCategory, ref intSoftCategory, ref intDestinations))
			{
				return true;
			}
			return false;
		}

		
		/// <summary>
		/// Product number of acquisition information for the option license of a model code
		/// </summary>
		/// <param name="strModelCode">Model code</param>
		/// <param name="strProductNo">Product number(out)</param>
		/// <param name="intCategory">Category value of model code(out)</param>
		/// <param name="intFunction">Option function(out)</param>
		/// <param name="intDestinations">Destination(out)</param>
		/// <returns></returns>
		private bool GetOptionInfoFromModelCode(string strModelCode,ref string strProductNo, ref int intCategory, ref int intFunction, ref int intDestinations)
		{
			bool bResult = true;
			try
			{
				int nDest = -1;
				// The destination is parsed before any model code is compared. An unparseable
				// destCode therefore fails every option lookup, even for codes that are not
				// listed.
				nDest = Convert.ToInt32(destCode, 16);
				//Question whether a matching model codes
				if (strModelCode == this.modelCodeAsfe901|| strModelCode == this.modelCodeAsfe901W)
				{
					switch (nDest)
					{
						case (int)LicenseKeyManage.Destinations.Japan:
							strProductNo = "WV-ASFE901";
							intCategory = (int)LicenseKeyManage.Category.Retail;
							intFunction = (int)LicenseKeyManage.OptionFunction.CameraCh;
							intDestinations = nDest;
							break;
						case (int)LicenseKeyManage.Destinations.America:
							strProductNo = "WV-ASFE901P";
							intCategory = (int)LicenseKeyManage.Category.Retail;
							intFunction = (int)LicenseKeyManage.OptionFunction.CameraCh;
							intDestinations = nDest;
							break;
						case (int)LicenseKeyManage.Destinations.Europe:
							strProductNo = "WV-ASFE901E";
							intCategory = (int)LicenseKeyManage.Category.Retail;
							intFunction = (int)LicenseKeyManage.OptionFunction.CameraCh;
							intDestinations = nDest;
							break;
						case (int)LicenseKeyManage.Destinations.China:
							strProductNo = "WV-ASFE901/CH";
							intCategory = (int)LicenseKeyManage.Category.Retail;
							intFunction = (int)LicenseKeyManage.OptionFunction.CameraCh;
							intDestinations = nDest;
							break;
						case (int)LicenseKeyManage.Destinations.Particular:
							strProductNo = "WV-ASFE901R";
							intCategory = (int)LicenseKeyManage.Category.Retail;
							intFunction = (int)LicenseKeyManage.OptionFunction.CameraCh;
							intDestinations = nDest;
							break;
						case (int)LicenseKeyManage.Destinations.Global:
							strProductNo = "WV-ASFE901";
							intCategory = (int)LicenseKeyManage.Category.Retail;
							intFunction = (int)LicenseKeyManage.OptionFunction.CameraCh;
							intDestinations = nDest;
							break;
						default:
							bResult = false;
							break;
					}
					if (bResult && strModelCode == this.modelCodeAsfe901W)
					{
						strProductNo = strProductNo + "W";
					}
				}
					//Question whether a matching model codes
				else if (strModelCode == this.modelCodeAsfe904 || strModelCode == this.modelCodeAsfe904W)
				{
					switch (nDest)
					{
						case (int)LicenseKeyManage.Destinations.Japan:
							strProductNo = "WV-ASFE904";
							intCategory = (int)LicenseKeyManage.Category.Retail;
							intFunction = (int)LicenseKeyManage.OptionFunction.CameraCh;
							intDestinations = nDest;
							break;
						case (int)LicenseKeyManage.Destinations.America:
							strProductNo = "WV-ASFE904P";
							intCategory = (int)LicenseKeyManage.Category.Retail;
							intFunction = (int)LicenseKeyManage.OptionFunction.CameraCh;
							intDestinations = nDest;
							break;
						case (int)LicenseKeyManage.Destinations.Europe:
							strProductNo = "WV-ASFE904E";
							intCategory = (int)LicenseKeyManage.Category.Retail;
							intFunction = (int)LicenseKeyManage.OptionFunction.CameraCh;
							intDestinations = nDest;
							break;
						case (int)LicenseKeyManage.Destinations.China:
							strProductNo = "WV-ASFE904/CH";
							intCategory = (int)LicenseKeyManage.Category.Retail;
							intFunction = (int)LicenseKeyManage.OptionFunction.CameraCh;
							intDestinations = nDest;
							break;
						case (int)LicenseKeyManage.Destinations.Particular:
							strProductNo = "WV-ASFE904R";
							intCategory = (int)LicenseKeyManage.Category.Retail;
							intFunction = (int)LicenseKeyManage.OptionFunction.CameraCh;
							intDestinations = nDest;
							break;
						case (int)LicenseKeyManage.Destinations.Global:
							strProductNo = "WV-ASFE904";
							intCategory = (int)LicenseKeyManage.Category.Retail;
							intFunction = (int)LicenseKeyManage.OptionFunction.CameraCh;
							intDestinations = nDest;
							break;
						default:
							bResult = false;
							break;
					}
					if (bResult && strModelCode == this.modelCodeAsfe904W)
					{
						strProductNo = strProductNo + "W";
					}
				}

				//Question whether a matching model codes
				else if (strModelCode == this.modelCodeAsmf900)
				{
					// This license has no regional "W" model code, so no suffix is added in this
					// branch.
					switch (nDest)
					{
						case (int)LicenseKeyManage.Destinations.Japan:
							strProductNo = "WV-ASMF900";
							intCategory = (int)LicenseKeyManage.Category.Retail;
							intFunction = (int)LicenseKeyManage.OptionFunction.YearMainte;
							intDestinations = nDest;
							break;
						case (int)LicenseKeyManage.Destinations.America:
							strProductNo = "WV-ASMF900P";
							intCategory = (int)LicenseKeyManage.Category.Retail;
							intFunction = (int)LicenseKeyManage.OptionFunction.YearMainte;
							intDestinations = nDest;
							break;
						case (int)LicenseKeyManage.Destinations.Europe:
							strProductNo = "WV-ASMF900E";
							intCategory = (int)LicenseKeyManage.Category.Retail;
							intFunction = (int)LicenseKeyManage.OptionFunction.YearMainte;
							intDestinations = nDest;
							break;
						case (int)LicenseKeyManage.Destinations.China:
							strProductNo = "WV-ASMF900/CH";
							intCategory = (int)LicenseKeyManage.Category.Retail;
							intFunction = (int)LicenseKeyManage.OptionFunction.YearMainte;
							intDestinations = nDest;
							break;
						case (int)LicenseKeyManage.Destinations.Particular:
							strProductNo = "WV-ASMF900R";
							intCategory = (int)LicenseKeyManage.Category.Retail;
							intFunction = (int)LicenseKeyManage.OptionFunction.YearMainte;
							intDestinations = nDest;
							break;
						case (int)LicenseKeyManage.Destinations.Global:
							strProductNo = "WV-ASMF900";
							intCategory = (int)LicenseKeyManage.Category.Retail;
							intFunction = (int)LicenseKeyManage.OptionFunction.YearMainte;
							intDestinations = nDest;
							break;
						default:
							bResult = false;
							break;
					}
				}

				//Question whether a matching model codes
				else if (strModelCode == this.modelCodeAsfe9000 || strModelCode == this.modelCodeAsfe9000W)
				{
					switch (nDest)
					{
						case (int)LicenseKeyManage.Destinations.Japan:
							strProductNo = "WV-ASFE9000";
							intCategory = (int)LicenseKeyManage.Category.Retail;
							intFunction = (int)LicenseKeyManage.OptionFunction.YearMainte;
							intDestinations = nDest;
							break;
						case (int)LicenseKeyManage.Destinations.America:
							strProductNo = "WV-ASFE9000P";
							intCategory = (int)LicenseKeyManage.Category.Retail;
							intFunction = (int)LicenseKeyManage.OptionFunction.YearMainte;
							intDestinations = nDest;
							break;
						case (int)LicenseKeyManage.Destinations.Europe:
							strProductNo = "WV-ASFE9000E";
							intCategory = (int)LicenseKeyManage.Category.Retail;
							intFunction = (int)LicenseKeyManage.OptionFunction.YearMainte;
							intDestinations = nDest;
							break;
						case (int)LicenseKeyManage.Destinations.China:
							strProductNo = "WV-ASFE9000/CH";
							intCategory = (int)LicenseKeyManage.Category.Retail;
							intFunction = (int)LicenseKeyManage.OptionFunction.YearMainte;
							intDestinations = nDest;
							break;
						case (int)LicenseKeyManage.Destinations.Particular:
							strProductNo = "WV-ASFE9000R";
							intCategory = (int)LicenseKeyManage.Category.Retail;
							intFunction = (int)LicenseKeyManage.OptionFunction.YearMainte;
							intDestinations = nDest;
							break;
						case (int)LicenseKeyManage.Destinations.Global:
							strProductNo = "WV-ASFE9000";
							intCategory = (int)LicenseKeyManage.Category.Retail;
							intFunction = (int)LicenseKeyManage.OptionFunction.YearMainte;
							intDestinations = nDest;
							break;
						default:
							bResult = false;
							break;
					}
					if (bResult && strModelCode == this.modelCodeAsfe9000W)
					{
						strProductNo = strProductNo + "W";
					}
				}
				else if (strModelCode == this.modelCodeAsfe9001 || strModelCode == this.modelCodeAsfe9001W)
				{
					switch (nDest)
					{
						case (int)LicenseKeyManage.Destinations.Japan:
							strProductNo = "WV-ASFE9001";
							intCategory = (int)LicenseKeyManage.Category.Retail;
							intFunction = (int)LicenseKeyManage.OptionFunction.YearMainte;
							intDestinations = nDest;
							break;
						case (int)LicenseKeyManage.Destinations.America:
							strProductNo = "WV-ASFE9001P";
							intCategory = (int)LicenseKeyManage.Category.Retail;
							intFunction = (int)LicenseKeyManage.OptionFunction.YearMainte;
							intDestinations = nDest;
							break;
						case (int)LicenseKeyManage.Destinations.Europe:
							strProductNo = "WV-ASFE9001E";
							intCategory = (int)LicenseKeyManage.Category.Retail;
							intFunction = (int)LicenseKeyManage.OptionFunction.YearMainte;
							intDestinations = nDest;
							break;
						case (int)LicenseKeyManage.Destinations.China:
							strProductNo = "WV-ASFE9001/CH";
							intCategory = (int)LicenseKeyManage.Category.Retail;
							intFunction = (int)LicenseKeyManage.OptionFunction.YearMainte;
							intDestinations = nDest;
							break;
						case (int)LicenseKeyManage.Destinations.Particular:
							strProductNo = "WV-ASFE9001R";
							intCategory = (int)LicenseKeyManage.Category.Retail;
							intFunction = (int)LicenseKeyManage.OptionFunction.YearMainte;
							intDestinations = nDest;
							break;
						case (int)LicenseKeyManage.Destinations.Global:
							strProductNo = "WV-ASFE9001";
							intCategory = (int)LicenseKeyManage.Category.Retail;
							intFunction = (int)LicenseKeyManage.OptionFunction.YearMainte;
							intDestinations = nDest;
							break;
						default:
							bResult = false;
							break;
					}
					if (bResult && strModelCode == this.modelCodeAsfe9001W)
					{
						strProductNo = strProductNo + "W";
					}
				}
				else if (strModelCode == this.modelCodeAsfe9005 || strModelCode == this.modelCodeAsfe9005W)
				{
					switch (nDest)
					{
						case (int)LicenseKeyManage.Destinations.Japan:
							strProductNo = "WV-ASFE9005";
							intCategory = (int)LicenseKeyManage.Category.Retail;
							intFunction = (int)LicenseKeyManage.OptionFunction.YearMainte;
							intDestinations = nDest;
							break;
						case (int)LicenseKeyManage.Destinations.America:
							strProductNo = "WV-ASFE9005P";
							intCategory = (int)LicenseKeyManage.Category.Retail;
							intFunction = (int)LicenseKeyManage.OptionFunction.YearMainte;
							intDestinations = nDest;
							break;
						case (int)LicenseKeyManage.Destinations.Europe:
							strProductNo = "WV-ASFE9005E";
							intCategory = (int)LicenseKeyManage.Category.Retail;
							intFunction = (int)LicenseKeyManage.OptionFunction.YearMainte;
							intDestinations = nDest;
							break;
						case (int)LicenseKeyManage.Destinations.China:
							strProductNo = "WV-ASFE9005/CH";
							intCategory = (int)LicenseKeyManage.Category.Retail;
							intFunction = (int)LicenseKeyManage.OptionFunction.YearMainte;
							intDestinations = nDest;
							break;
						case (int)LicenseKeyManage.Destinations.Particular:
							strProductNo = "WV-ASFE9005R";
							intCategory = (int)LicenseKeyManage.Category.Retail;
							intFunction = (int)LicenseKeyManage.OptionFunction.YearMainte;
							intDestinations = nDest;
							break;
						case (int)LicenseKeyManage.Destinations.Global:
							strProductNo = "WV-ASFE9005";
							intCategory = (int)LicenseKeyManage.Category.Retail;
							intFunction = (int)LicenseKeyManage.OptionFunction.YearMainte;
							intDestinations = nDest;
							break;
						default:
							bResult = false;
							break;
					}
					if (bResult && strModelCode == this.modelCodeAsfe9005W)
					{
						strProductNo = strProductNo + "W";
					}
				}
				else if (strModelCode == this.modelCodeAsfe9010 || strModelCode == this.modelCodeAsfe9010W)
				{
					switch (nDest)
					{
						case (int)LicenseKeyManage.Destinations.Japan:
							strProductNo = "WV-ASFE9010";
							intCategory = (int)LicenseKeyManage.Category.Retail;
							intFunction = (int)LicenseKeyManage.OptionFunction.YearMainte;
							intDestinations = nDest;
							break;
						case (int)LicenseKeyManage.Destinations.America:
							strProductNo = "WV-ASFE9010P";
							intCategory = (int)LicenseKeyManage.Category.Retail;
							intFunction = (int)LicenseKeyManage.OptionFunction.YearMainte;
							intDestinations = nDest;
							break;
						case (int)LicenseKeyManage.Destinations.Europe:
							strProductNo = "WV-ASFE9010E";
							intCategory = (int)LicenseKeyManage.Category.Retail;
							intFunction = (int)LicenseKeyManage.OptionFunction.YearMainte;
							intDestinations = nDest;
							break;
						case (int)LicenseKeyManage.Destinations.China:
							strProductNo = "WV-ASFE9010/CH";
							intCategory = (int)LicenseKeyManage.Category.Retail;
							intFunction = (int)LicenseKeyManage.OptionFunction.YearMainte;
							intDestinations = nDest;
							break;
						case (int)LicenseKeyManage.Destinations.Particular:
							strProductNo = "WV-ASFE9010R";
							intCategory = (int)LicenseKeyManage.Category.Retail;
							intFunction = (int)LicenseKeyManage.OptionFunction.YearMainte;
							intDestinations = nDest;
							break;
						case (int)LicenseKeyManage.Destinations.Global:
							strProductNo = "WV-ASFE9010";
							intCategory = (int)LicenseKeyManage.Category.Retail;
							intFunction = (int)LicenseKeyManage.OptionFunction.YearMainte;
							intDestinations = nDest;
							break;
						default:
							bResult = false;
							break;
					}
					if (bResult && strModelCode == this.modelCodeAsfe9010W)
					{
						strProductNo = strProductNo + "W";
					}
				}
				else if (strModelCode == this.modelCodeAsfe9150 || strModelCode == this.modelCodeAsfe9150W)
				{
					switch (nDest)
					{
						case (int)LicenseKeyManage.Destinations.Japan:
							strProductNo = "WV-ASFE9150";
							intCategory = (int)LicenseKeyManage.Category.Retail;
							intFunction = (int)LicenseKeyManage.OptionFunction.YearMainte;
							intDestinations = nDest;
							break;
						case (int)LicenseKeyManage.Destinations.America:
							strProductNo = "WV-ASFE9150P";
							intCategory = (int)LicenseKeyManage.Category.Retail;
							intFunction = (int)LicenseKeyManage.OptionFunction.YearMainte;
							intDestinations = nDest;
							break;
						case (int)LicenseKeyManage.Destinations.Europe:
							strProductNo = "WV-ASFE9150E";
							intCategory = (int)LicenseKeyManage.Category.Retail;
							intFunction = (int)LicenseKeyManage.OptionFunction.YearMainte;
							intDestinations = nDest;
							break;
						case (int)LicenseKeyManage.Destinations.China:
							strProductNo = "WV-ASFE9150/CH";
							intCategory = (int)LicenseKeyManage.Category.Retail;
							intFunction = (int)LicenseKeyManage.OptionFunction.YearMainte;
							intDestinations = nDest;
							break;
						case (int)LicenseKeyManage.Destinations.Particular:
							strProductNo = "WV-ASFE9150R";
							intCategory = (int)LicenseKeyManage.Category.Retail;
							intFunction = (int)LicenseKeyManage.OptionFunction.YearMainte;
							intDestinations = nDest;
							break;
						case (int)LicenseKeyManage.Destinations.Global:
							strProductNo = "WV-ASFE9150";
							intCategory = (int)LicenseKeyManage.Category.Retail;
							intFunction = (int)LicenseKeyManage.OptionFunction.YearMainte;
							intDestinations = nDest;
							break;
						default:
							bResult = false;
							break;
					}
					if (bResult && strModelCode == this.modelCodeAsfe9150W)
					{
						strProductNo = strProductNo + "W";
					}
				}
				else
				{
					bResult = false;
				}
			}
			catch
			{
			    bResult = false;
			}

			return bResult;
		}

		/// <summary>
		///Process acquisition of the registration key from the registration number
		/// </summary>
		/// <param name="strRegistrationNo">Registration number</param>
		/// <param name="strRegistKey">Registration key(it returns when convert was succeeded)</param>
		/// <returns>Conversion result(true:success,false:failure)</returns>
		public bool GetRegistKeyFromRegistrationNo(string strRegistrationNo, ref string strRegistKey)
		{
			bool bResult = false;
			try
			{
				if (strRegistrationNo.Length != 12)
				{
					return false;
				}
				//Split the registration number into two hexadecimal halves
				int numbers1 = Convert.ToInt32(strRegistrationNo.Substring(0, 6), 16);
				// Each half of the 12 hex digits is at most 0xFFFFFF, so it fits the 24-bit
				// strings below. A non-hex character throws, and the method then returns false.
				int numbers2 = Convert.ToInt32(strRegistrationNo.Substring(6, 6), 16);

				//Convert each half to a 24-bit binary string
				string strBinary1 = Convert.ToString(numbers1, 2).PadLeft(24, '0');
				string strBinary2 = Convert.ToString(numbers2, 2).PadLeft(24, '0');

				//Rotate bits
				string strResult32H = string.Empty, strResult32L = string.Empty;

				//Front half of the registration number(33-48Numerical)
				int nStart = 0;
				for (int i = 0; i < 3; i++)
				{
					string subString = strBinary1.Substring(nStart, 8);
					// Each byte is rotated right by one bit, moving bit 7 to the front. For
					// example, 0x03 (00000011) becomes 10000001, which is emitted as "81".
					// GetCheckRegistKeyInfo rotates left to restore the original byte.
					string strNewSubString = subString.Substring(7, 1) + subString.Substring(0, 7);
					int numSL = 0;
					int numSU = 0;
					string strSubSL = strNewSubString.Substring(0, 4);
					string strSubSU = strNewSubString.Substring(4, 4);
					numSL = Convert.ToInt32(strSubSL, 2);
					string strElementSL = Convert.ToString(numSL, 16);
					numSU = Convert.ToInt32(strSubSU, 2);
					string strElementSU = Convert.ToString(numSU, 16);
					strResult32H = strResult32H + strElementSL + strElementSU;
					nStart = nStart + 8;
				}
				//Latter part of registration number (49-64Numerical)
				int nStart2 = 0;
				for (int i = 0; i < 3; i++)
				{
					string subString = strBinary2.Substring(nStart2, 8);
					string strNewSubString = subString.Substring(7, 1) + subString.Substring(0, 7);
					int numSL = 0;
					int numSU = 0;
					string strSubSL = strNewSubString.Substring(0, 4);
					string strSubSU = strNewSubString.Substring(4, 4);
					numSL = Convert.ToInt32(strSubSL, 2);
					string strElementSL = Convert.ToString(numSL, 16);
					numSU = Convert.ToInt32(strSubSU, 2);
					string strElementSU = Convert.ToString(numSU, 16);
					strResult32L = strResult32L + strElementSL + strElementSU;
					nStart2 = nStart2 + 8;
				}

				//Convert the hexadecimal halves to numbers
				int nHead = Convert.ToInt32(strResult32H, 16);
				// The values rebuilt from the rotated hex are again at most 16777215, so they fit
				// eight decimal digits after padding.
				int nLatter = Convert.ToInt32(strResult32L, 16);

				//Format as 8-digit decimal strings
				string strHead = Convert.ToString(nHead, 10).PadLeft(8, '0');
				string strLatter = Convert.ToString(nLatter, 10).PadLeft(8, '0');

				//Get the checksum from the last 6 digits of the latter half
				string strCS6 = strLatter.Substring(2, 1);
				// The six trailing digits of the latter half are kept as they are in the key.
				// Their digit sum is hidden in the two digits before them.
				string strCS5 = strLatter.Substring(3, 1);
				string strCS4 = strLatter.Substring(4, 1);
				string strCS3 = strLatter.Substring(5, 1);
				string strCS2 = strLatter.Substring(6, 1);
				string strCS1 = strLatter.Substring(7, 1);
				int num1, num2, num3, num4, num5;
				int num0 = 0;
				int nSum = 0;
				if (int.TryParse(strCS6, out num1) && int.TryParse(strCS5, out num2) &&
					int.TryParse(strCS4, out num3) && int.TryParse(strCS3, out num4) &&
					int.TryParse(strCS2, out num5) && int.TryParse(strCS1, out num0))
				{
					nSum = num1 + num2 + num3 + num4 + num5 + num0;
				}
				if (nSum < 0 || nSum > 54)
				{
					return false;
				}

				//Add the checksum to the first 2 digits of the latter half
				string strTemp = strLatter.Substring(0, 2);
				// For example, a latter half of "12345678" has the digit sum 3+4+5+6+7+8 = 33.
				// Adding 33 to 12 gives 45, so the key ends in "45345678".
				int numSlot1 = 0;
				int addValue = 0;
				if (int.TryParse(strTemp, out numSlot1))
				{
					addValue = numSlot1 + nSum;
				}
				if (addValue < 0 || addValue > 99)
				{
					return false;
				}

				//Build the 16-digit registration key
				string strResult = strHead + addValue.ToString("00") + strLatter.Substring(2, 6);
				// The key is eight head digits, then the two summed digits, then the six trailing
				// digits, for 16 characters. GetCheckRegistKeyInfo accepts exactly this layout.
				if (strResult.Length == 16)
				{
					strRegistKey = strResult.ToUpper();
					bResult = true;
				}
				else
				{
					bResult = false;
				}
			}
			catch
			{
			    bResult = false;
			}
			return bResult;
		}
		#endregion



		/// <summary>
		/// This stores the destination code and the model codes that every lookup compares against.
		/// It must run before keys are checked or product numbers are resolved. The destination
		/// string is read as hexadecimal later.
		/// </summary>
		public void getModelCodeCopy(string dst, string telrara900, string asfe901, string asfe904, string asmf900,string telrara900w, string asfe901w, string asfe904w,
			string asfe9000, string asfe9001, string asfe9005, string asfe9010, string asfe9150,
			string asfe9000W, string asfe9001W, string asfe9005W, string asfe9010W, string asfe9150W)
		{
			this.destCode = dst;

            this.modelCodeTelrara900 = telrara900;
            this.modelCodeAsfe901 = asfe901;
			this.modelCodeAsfe904 = asfe904;
			this.modelCodeAsmf900 = asmf900;
			
			this.modelCodeTelrara900W = telrara900w;
			this.modelCodeAsfe901W = asfe901w;
			this.modelCodeAsfe904W = asfe904w;
			
			this.modelCodeAsfe9000 = asfe9000;
			this.modelCodeAsfe9001 = asfe9001;
			this.modelCodeAsfe9005 = asfe9005;
			this.modelCodeAsfe9010 = asfe9010;
			this.modelCodeAsfe9150 = asfe9150;
			this.modelCodeAsfe9000W = asfe9000W;
			this.modelCodeAsfe9001W = asfe9001W;
			this.modelCodeAsfe9005W = asfe9005W;
			this.modelCodeAsfe9010W = asfe9010W;
			this.modelCodeAsfe9150W = asfe9150W;
		}

		/// <summary>
		/// The first interface reported as Up is used, so the result depends on the enumeration
		/// order. MACaddressInfo is cleared first, so it stays empty when no interface is Up.
		/// </summary>
		public bool getMACaddressByPc()
		{
			bool flgResult = false;
			this.MACaddressInfo = "";

			var interfaces = NetworkInterface.GetAllNetworkInterfaces();

			foreach (NetworkInterface _interface in interfaces)
			{
				if (_interface.OperationalStatus == OperationalStatus.Up)
				{
					PhysicalAddress physicalAddress = _interface.GetPhysicalAddress();

					// PhysicalAddress.ToString gives uppercase hex without separators, which is
					// the form CreateMPRIDInfo slices by position.
					this.MACaddressInfo = physicalAddress.ToString();

					flgResult = true;

					break;
				}
			}

			return flgResult;
		}

		public bool getNetworkInfoByPc()
		{
			// リザルトレポート用Bool値
			bool flgResult = false;

			// Both values are cleared first, so a call that finds no active interface leaves no
			// stale address behind.
			this.IPaddressInfo = "";
			this.MACaddressInfo = "";

			// ネットワークインターフェースの取得
			var interfaces = NetworkInterface.GetAllNetworkInterfaces();

			foreach (NetworkInterface _interface in interfaces)
			{
				// ネットワークインターフェースが有効ならば
				if (_interface.OperationalStatus == OperationalStatus.Up)
				{
					// IPプロパティ取得
					IPInterfaceProperties ipInterface =
						_interface.GetIPProperties();

					// ユニキャストアドレス情報取得
					UnicastIPAddressInformationCollection
						addresses = ipInterface.UnicastAddresses;
					// When an interface has several IPv4 addresses, the last one enumerated is
					// kept. The method still returns true when none is found and IPaddressInfo
					// stays empty.
					foreach (UnicastIPAddressInformation addr in addresses)
					{
						// IPv4ならば
						if (addr.Address.AddressFamily
							== AddressFamily.InterNetwork)
						{
							// IP ADDRESSを一時保存
							this.IPaddressInfo = addr.Address.ToString();
						}
					}

					// MAC取得
					PhysicalAddress physicalAddress = _interface.GetPhysicalAddress();
					// The MAC address and the IP address always come from the same interface, the
					// first one that is Up.
					this.MACaddressInfo = physicalAddress.ToString();

					// リザルトレポート用flagをtrue
					flgResult = true;

					// 現在のnetworkインターフェースの情報取得のためにrefするのでbreak
					break;
				}
			}

			return flgResult;

		}

	}
}
