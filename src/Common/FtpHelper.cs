using System;
using System.IO;
using System.Net;

namespace Common
{
    /// <summary>
    /// FTP 文件下载（FtpWebRequest）
    /// </summary>
    public class FtpHelper
    {
        /// <summary>
        /// 下载 ftpURI 下的 fileName，保存为 filePath + "\" + fileName（与读取方拼接的路径一致）
        /// </summary>
        public static void Download(string filePath, string fileName, string ftpURI, string user, string pwd)
        {
            try
            {
#pragma warning disable SYSLIB0014
                FtpWebRequest req = (FtpWebRequest)WebRequest.Create(new Uri(ftpURI.TrimEnd('/') + "/" + fileName));
#pragma warning restore SYSLIB0014
                req.Method = WebRequestMethods.Ftp.DownloadFile;
                req.UseBinary = true;
                req.Credentials = new NetworkCredential(user, pwd);
                using (FtpWebResponse res = (FtpWebResponse)req.GetResponse())
                using (Stream ftpStream = res.GetResponseStream())
                using (FileStream file = new FileStream(filePath + "\\" + fileName, FileMode.Create))
                {
                    ftpStream.CopyTo(file);
                }
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog("FtpHelper.Download " + fileName + " " + ex.Message);
            }
        }
    }
}
