/*
 * Encrypts and decrypts strings with DES and a fixed IV, giving Base64 text, and prints one round
 * of each on Start. Both methods return their input unchanged on any exception, so a caller cannot
 * tell a failure from a result. GetModel splits a "name+version+version" string and starts loading
 * the asset bundle for the name and first version.
 */
using System;
using System.Security.Cryptography;
using System.IO;
using UnityEngine;
using System.Text;

public class test : MonoBehaviour {
	public testModel LoadAssetBundle;
	
	public test() {}
	
	private static byte[] Keys = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
	private void Start()
	{
		string cipherText = "11816";

        print(EncryptDES(cipherText, "PLACEHLD"));
        print(DecryptDES("LLyLs10kUGE=", "PLACEHLD"));
	}
	
	//加密方法
    public static string EncryptDES(string encryptString, string encryptKey)
    {
        try
        {
            // DES needs an 8-byte key: a key shorter than 8 characters throws here, and non-ASCII
            // characters give more than 8 bytes and fail at CreateEncryptor; both return the
            // plaintext.
            byte[] rgbKey = Encoding.UTF8.GetBytes(encryptKey.Substring(0, 8));
            byte[] rgbIV = Keys;
            byte[] inputByteArray = Encoding.UTF8.GetBytes(encryptString);
            DESCryptoServiceProvider dCSP = new DESCryptoServiceProvider();
            MemoryStream mStream = new MemoryStream();
            CryptoStream cStream = new CryptoStream(mStream, dCSP.CreateEncryptor(rgbKey, rgbIV), CryptoStreamMode.Write);
            cStream.Write(inputByteArray, 0, inputByteArray.Length);
            cStream.FlushFinalBlock();
            // Default CBC mode with PKCS7 padding rounds up to whole 8-byte blocks, so the 5-byte
            // input "11816" gives 8 bytes, or 12 Base64 characters.
            return Convert.ToBase64String(mStream.ToArray());
        }
        catch
        {
            return encryptString;
        }
    }
	
	//解密方法
    public static string DecryptDES(string decryptString, string decryptKey)
    {
        try
        {
            // The whole key is used, not its first 8 characters, so only a key of exactly 8 UTF-8
            // bytes decrypts.
            byte[] rgbKey = Encoding.UTF8.GetBytes(decryptKey);
            byte[] rgbIV = Keys;
            byte[] inputByteArray = Convert.FromBase64String(decryptString);
            DESCryptoServiceProvider DCSP = new DESCryptoServiceProvider();
            MemoryStream mStream = new MemoryStream();
            CryptoStream cStream = new CryptoStream(mStream, DCSP.CreateDecryptor(rgbKey, rgbIV), CryptoStreamMode.Write);
            cStream.Write(inputByteArray, 0, inputByteArray.Length);
            cStream.FlushFinalBlock();
            return Encoding.UTF8.GetString(mStream.ToArray());
        }
        catch
        {
            return decryptString;
        }
    }
	
	void Update () {
	}
	
	// 加载资源
	void GetModel(string glassesName)
	{
		// 切分新版眼镜名字
		string[] temp = glassesName.Split('+');
		// 过滤掉老版本的眼镜
		if(temp.Length != 3)
		{
			return;
		}

		// 转换眼镜最新Version数值
		int tempVersion = int.Parse(temp[1].Trim());
		// int.Parse is not guarded, so a non-numeric part throws; for "a+2+5" sssd receives "a"
		// and 2.
		int tempVersionNew = int.Parse(temp[2].Trim());
		sssd(temp[0], tempVersion);
	}
	
	// t_JinShuRuiDing+1+3  眼镜名 + 眼镜下载版本号(可能指是的AssetBundle版本号) + 眼镜的最新版本号
	// 第一步加载资源
	void sssd(string O_glassesName, int O_Version)
	{
		StartCoroutine(LoadAssetBundle.GetResourcesFun(O_glassesName, O_Version, true, false, false));
	}
}
