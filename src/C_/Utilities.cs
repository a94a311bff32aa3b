using System.Security.Cryptography;
using System.Text;

public class Utilities {

	//PlayerPrefs key of the money's check
	public static string moneyVerifyField = "moneyMd5";

	public static string Md5Sum(string strToEncrypt){
		return System.Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(strToEncrypt))).ToLower();
	}
}
