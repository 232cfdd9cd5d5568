/*
 * Downloads and uploads single files over FTP with FtpWebRequest; every request is built by one
 * helper that sets method, binary mode and credentials. Download returns nothing and reports
 * failures only to the exception log. Upload first tries to create each parent directory, ignoring
 * failures from ones that already exist, then streams the file and returns whether it succeeded.
 */
using System;
using System.IO;
using System.Net;

namespace Common
{
    /// <summary>
    /// FTP 文件下载、上传（FtpWebRequest）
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
                FtpWebRequest req = FtpRequest(ftpURI.TrimEnd('/') + "/" + fileName, WebRequestMethods.Ftp.DownloadFile, user, pwd);
                // Response, stream and local file are all disposed; FileMode.Create overwrites an
                // existing local file of the same name.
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
    
        /// <summary>
        /// 上传本地文件 localFile 到 FTP 服务器 addr（主机:端口）的 remotePath，逐级创建目录
        /// </summary>
        public static bool UploadFtp_UploadServer(string localFile, string remotePath, string addr, string user, string pwd)
        {
            try
            {
                string uri = "ftp://" + addr;
                string[] parts = remotePath.Trim('/').Split('/');
                for (int i = 0; i < parts.Length - 1; i++)
                {
                    uri += "/" + parts[i];
                    try
                    {
                        // A WebException here is ignored because the directory may already exist;
                        // any other exception goes to the outer catch and returns false.
                        FtpRequest(uri, WebRequestMethods.Ftp.MakeDirectory, user, pwd).GetResponse().Close();
                    }
                    catch (WebException)
                    {
                    }
                }
                FtpWebRequest req = FtpRequest(uri + "/" + parts[parts.Length - 1], WebRequestMethods.Ftp.UploadFile, user, pwd);
                // The request stream must be written and closed before GetResponse below completes
                // the upload.
                using (Stream s = req.GetRequestStream())
                using (FileStream file = File.OpenRead(localFile))
                {
                    file.CopyTo(s);
                }
                req.GetResponse().Close();
                return true;
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog("FtpHelper.UploadFtp_UploadServer " + localFile + " " + ex.Message);
                return false;
            }
        }

        private static FtpWebRequest FtpRequest(string uri, string method, string user, string pwd)
        {
#pragma warning disable SYSLIB0014
            FtpWebRequest req = (FtpWebRequest)WebRequest.Create(uri);
#pragma warning restore SYSLIB0014
            req.Method = method;
            // Binary mode copies bytes unchanged, with no line-ending conversion.
            req.UseBinary = true;
            req.Credentials = new NetworkCredential(user, pwd);
            return req;
        }
    }
}
