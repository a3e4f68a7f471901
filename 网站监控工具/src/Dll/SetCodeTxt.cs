/*
 * Loads the error-code table from WebErreoCode/SetCode.txt under the program's start folder when
 * the class is first used, and splits each line into three parallel arrays. Each line is read as a
 * code, then "||", then an English text, then a Chinese text between "<" and ">". Index i of all
 * three arrays refers to the same line.
 */
using System;
using System.Text;
using System.IO;
using System.Windows.Forms;
namespace 网站监控工具.Dll
{
    class SetCodeTxt
    {
        /// <summary>
        /// 返回获取错误类型之数字
        /// </summary>
        /// <returns></returns>
        public static string [] GetCodeStr()
        {
            // A line without "||" makes IndexOf return -1 and Substring throw, so one malformed
            // line fails the whole call.
            string[] GetArr=new string [str.Length ];
            for(int i=0;i<str.Length;i++)
            {
                GetArr[i] = str[i].Substring(0, str[i].IndexOf("||"));
            }
            return GetArr;
        }
        /// <summary>
        /// 返回获取错误类型之英文
        /// </summary>
        /// <returns></returns>
        public static string[] GetCodeEng()
        {
            string[] GetArr = new string[str.Length];
            for (int i = 0; i < str.Length; i++)
            {
                // For "404||Not Found<x>", "||" is at 3 and "<" at 14, so start 5 and length
                // 14-3-2=9 give "Not Found".
                GetArr[i] = str[i].Substring(str[i].IndexOf("||")+2,str[i].IndexOf("<")-str[i].IndexOf("||")-2) ;
            }
            return GetArr;
        }
        /// <summary>
        /// 返回获取错误类型之中文
        /// </summary>
        /// <returns></returns>
        public static string[] GetCodeint()
        {
            string[] GetArr = new string[str.Length];
            for (int i = 0; i < str.Length; i++)
            {
                GetArr[i] = str[i].Substring(str[i].IndexOf("<")+1, str[i].IndexOf(">") - str[i].IndexOf("<")-1);
            }
            return GetArr;
        }
        
        //系统编码加载
        public static string filemaph = Application.StartupPath + "/WebErreoCode/SetCode.txt";
        /// <summary>
        /// Static initializers run in text order, so filemaph must stay above this line; a missing
        /// file throws during type initialization.
        /// </summary>
        public static string[] str = File.ReadAllLines(filemaph, Encoding.Default);
    }
}
