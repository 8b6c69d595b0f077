/*
 * Both methods return their argument unchanged, so a string passed through InputAES and then
 * OutputAES comes back identical, and null comes back as null.
 */
using System.Security.Cryptography;
using ADODB;

namespace BuildLandBusiness
{
    public class AES
    { 
        /// <summary> 
        /// 加密接口，原样返回传入的字符串 
        /// </summary> 
        /// <param name="noAesStr">明文字符串</param> 
        /// <returns>返回传入的字符串</returns> 
        public static string InputAES(string noAesStr) 
        { 
            string result = noAesStr; 
            return result; 
        } 

        /// <summary> 
        ///  解密接口，原样返回传入的字符串 
        /// </summary> 
        /// <param name="AesStr">密文字符串</param> 
        /// <returns>返回传入的字符串</returns> 
        public static string OutputAES(string AesStr) 
        { 
            string result = AesStr; 
            return result;
        } 
    }
}
