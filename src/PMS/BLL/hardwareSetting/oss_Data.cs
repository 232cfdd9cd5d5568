/*
 * Uploads, downloads, deletes and builds URLs for images in cloud object storage, choosing one of
 * three clients at construction. The constructor reads the first row of the park's other-settings
 * list, takes the key pair, endpoint and bucket, and picks a client by the endpoint text: "oss"
 * gives the Aliyun.OSS OssClient, otherwise "myhuaweicloud" the HuaweiOBS client, otherwise
 * "ctyun" the OBS.ObsClient. Credentials and clients are static, so each new instance resets them
 * for all instances. Upload and URL methods branch on whichever client is set, while download and
 * delete use only the OSS client; outcomes come back as strings, not exceptions.
 */
using PMS.BLL.sysSetting;
using Aliyun.OSS;
using Aliyun.OSS.Common;
using System;
using System.IO;
using System.Linq;
using PMS.Model.sysSetting;
using System.Data;
using Common;
using HuaweiOBS;
using HuaweiOBS.OBS.Model;
using OBS;
using OBS.Model;

namespace PMS.BLL.hardwareSetting
{
    /// <summary>
    /// 2021-06-25阿里云oss对象存储 上传图片到OSS
    /// </summary>
    public class oss_Data
    {
        /// <summary>
        /// Static, so values set by the latest constructor run are shared by all instances and kept
        /// if a later run finds no settings row.
        /// </summary>
        private static string accessKeyId = "";
        private static string accessKeySecret = "";
        private static string endpoint = "";
        private static string bucketName = "";

        /// <summary>
        /// At most one of the three clients is non-null after a constructor run, since all are
        /// cleared first and the endpoint checks form an if/else chain.
        /// </summary>
        private static OssClient client;
        private static HuaweiOBS.OBS.ObsClient client_obs;
        private static OBS.ObsClient client_obs_tyy;

        public oss_Data()
        {
            try { 
                // Clearing first means a changed configuration cannot leave an older client
                // active; if no row is found or loading fails, all three stay null.
                client = null;
                client_obs = null;
                client_obs_tyy = null;
                // Only the first row of the result is used.
                DataSet ds = ParkBusiness.instance.GetListByParkID_Other("");
                if (ds.Tables[0].Rows.Count > 0)
                {
                    accessKeyId = ds.Tables[0].Rows[0]["AccessKeyId"].ToString();
                    accessKeySecret = ds.Tables[0].Rows[0]["AccessKeySecret"].ToString();
                    endpoint = ds.Tables[0].Rows[0]["Endpoint"].ToString();
                    bucketName = ds.Tables[0].Rows[0]["BucketName"].ToString();

                    // Checked in order and case-insensitively through ToLower, so an endpoint
                    // containing more than one keyword uses the first match.
                    if (endpoint.ToLower().Contains("oss"))
                    {
                        if (!string.IsNullOrEmpty(endpoint) && !string.IsNullOrEmpty(accessKeyId) && !string.IsNullOrEmpty(accessKeySecret))
                        {
                            // 阿里云账号AccessKey拥有所有API的访问权限，风险很高。强烈建议您创建并使用RAM用户进行API访问或日常运维，请登录RAM控制台创建RAM用户。
                            client = new OssClient(endpoint, accessKeyId, accessKeySecret);
                        }
                    }
                    else if (endpoint.ToLower().Contains("myhuaweicloud"))
                    {
                        if (!string.IsNullOrEmpty(endpoint) && !string.IsNullOrEmpty(accessKeyId) && !string.IsNullOrEmpty(accessKeySecret))
                        {
                            client_obs = new HuaweiOBS.OBS.ObsClient(accessKeyId, accessKeySecret, "https://" + endpoint);
                        }
                    }
                    else if (endpoint.ToLower().Contains("ctyun"))
                    {
                        if (!string.IsNullOrEmpty(endpoint) && !string.IsNullOrEmpty(accessKeyId) && !string.IsNullOrEmpty(accessKeySecret))
                        {
                           OBS. ObsConfig obsConfig = new OBS.ObsConfig ();
                            obsConfig.Endpoint = endpoint;
                            client_obs_tyy = new OBS.ObsClient(accessKeyId, accessKeySecret, obsConfig);
                        }
                    }
                }

            }catch(Exception er)
            {
                // Failures are logged and swallowed; any client that was not created remains null,
                // and the methods below report that case.
                ExLog.TransferServerLog(er.ToString());
            }

        }

        /// <summary>
        ///     上传文件
        /// </summary>
        /// <param name="FileToUpload">本地文件所在的目录</param>
        /// <param name="PathUpload">文件的相对路径</param>
        public string PutObjectFromFile(string FileToUpload, string PathUpload,string ParkId)
        {
            try {
                // A path of "0" is treated as nothing to upload and reported as success without
                // any storage call.
                if (PathUpload == "0")
                    return ("success");
                if (client != null)
                {
                    // The local path is the directory and relative path concatenated without
                    // adding a separator, so one of them must supply the slash.
                    string localFileName = FileToUpload + PathUpload;
                    if (File.Exists(localFileName))
                    {
                        // For OSS the key is ParkId and PathUpload joined directly; for example P1
                        // and /img/a.jpg give P1/img/a.jpg.
                        string key = ParkId + PathUpload;
                        client.PutObject(bucketName, key, localFileName);
                        return "success";
                    }
                    // For OSS a missing file is reported as a failure message, whereas the OBS
                    // branches return success for a missing file.
                    return FileToUpload+"文件不存在";
                } 
                else if(client_obs!=null)
                {//华为云OBS上传图片
                    // OBS keys flatten the path: P1 and /img/a.jpg give P1//img/a.jpg, then
                    // P1/img/a.jpg, then P1_img_a.jpg, the same slash-to-underscore rule
                    // GenerateIamgeUri applies.
                    string key = ParkId+"/"+ PathUpload;
                    key = key.Replace("//", "/");
                    key = key.Replace("/", "_");
                    string localFileName = FileToUpload + PathUpload;
                    ExLog.WriteTxt("OBS上传，ObjectKey=" + key);
                    if (!File.Exists(localFileName))
                    {//如果文件不存，直接返回成功
                        ExLog.WriteTxt("OBS上传" + localFileName + "文件不存在");
                        return "success";
                    }
                    try
                    {
                        HuaweiOBS.OBS.Model.PutObjectRequest putObjectRequest = new HuaweiOBS.OBS.Model.PutObjectRequest()
                        {
                            BucketName = bucketName,
                            ObjectKey = key,
                            FilePath = localFileName
                        };
                        HuaweiOBS.OBS.Model.PutObjectResponse pp = client_obs.PutObject(putObjectRequest);
                        ExLog.WriteTxt("OBS返回:" + pp.StatusCode.ToString());
                        // Success is judged by the status code text equalling OK; any other status
                        // falls through to the failure message.
                        if (pp.StatusCode.ToString().ToUpper() == "OK")
                            return "success";
                    }
                    catch (Exception er)
                    {
                        // Exceptions are caught inside the branch, so they never reach the outer
                        // handlers and end in the upload-failed message.
                        ExLog.WriteTxt("ErrorCode:" + er);
                    }
                    return FileToUpload + "上传失败";
                }
                else if (client_obs_tyy != null)
                {//天翼云对象存储
                    // Same key rule and flow as the HuaweiOBS branch, using the OBS namespace
                    // types.
                    string key = ParkId + "/" + PathUpload;
                    key = key.Replace("//", "/");
                    key = key.Replace("/", "_");
                    string localFileName = FileToUpload + PathUpload;
                    ExLog.WriteTxt("OBS上传，ObjectKey=" + key);
                    if (!File.Exists(localFileName))
                    {//如果文件不存，直接返回成功
                        ExLog.WriteTxt("OBS上传" + localFileName + "文件不存在");
                        return "success";
                    }
                    try
                    {
                        OBS.Model.PutObjectRequest putObjectRequest = new OBS.Model.PutObjectRequest()
                        {
                            BucketName = bucketName,
                            ObjectKey = key,
                            FilePath = localFileName
                        };
                        OBS.Model.PutObjectResponse pp = client_obs_tyy.PutObject(putObjectRequest);
                        ExLog.WriteTxt("OBS返回:" + pp.StatusCode.ToString());
                        if (pp.StatusCode.ToString().ToUpper() == "OK")
                            return "success";
                    }
                    catch (Exception er)
                    {
                        ExLog.WriteTxt("ErrorCode:" + er);
                    }
                    return FileToUpload + "上传失败";
                }
                ExLog.WriteTxt("OBS未初始化");
                // Reached only when no client was created, for example when the settings row is
                // missing or its endpoint matches none of the three keywords.
                return "OBS、OSS未初始化";
                
            }
            catch (OssException ex)
            {
                // OssException can come only from the OSS branch, since the OBS branches catch
                // their own exceptions; the error text is both logged and returned.
                ExLog.WriteTxt($"OBSFailed with error code: {ex.ErrorCode}; Error info: {ex.Message}. \nRequestID:{ex.RequestId}\tHostID:{ex.HostId}");
                return  $"Failed with error code: {ex.ErrorCode}; Error info: {ex.Message}. \nRequestID:{ex.RequestId}\tHostID:{ex.HostId}";
            }
            catch(Exception ex)
            {
                ExLog.WriteTxt(ex.Message);
                return  $"Failed with error info:{ex.Message}";
            }
        }



        /// <summary>
        ///     读取OSS文件内容
        /// </summary>
        /// <param name="key"></param>
        /// <param name="dirToDownload"></param>
        public string GetObject(string key, string dirToDownload)
        {
            try
            {
                // Only the OSS client is used; with no OSS client nothing is downloaded and the
                // success text is still returned.
                if (client != null)
                {
                    var obj = client.GetObject(bucketName, key);//这里是bucketName
                    // The local name is the last segment of the key: a/b/c.jpg is saved as c.jpg
                    // in dirToDownload, replacing any existing file of that name.
                    var fileName = key.Split('/').Last();  //设置本地保存 保存的文件名 可以更改为想改的文件名

                    using (var stream = obj.Content)
                    {
                        using (var fs = File.Open(dirToDownload + "/" + fileName, FileMode.Create))
                        {
                            var buf = new byte[4096];
                            int bytesRead;
                            do
                            {
                                // Copies in 4096-byte chunks until Read returns 0; the final
                                // zero-length write adds nothing to the file.
                                bytesRead = stream.Read(buf, 0, buf.Length);
                                fs.Write(buf, 0, bytesRead);
                            } while (bytesRead != 0);
                        }
                    }
                }
                return "Get object succeeded";
            }
            catch (OssException ex)
            {
                return $"Failed with error code: {ex.ErrorCode}; Error info: {ex.Message}. \nRequestID:{ex.RequestId}\tHostID:{ex.HostId}";
            }
            catch (Exception ex)
            {
                return $"Failed with error info: {ex.Message}";
            }
        }



        /// <summary>
        ///     删除OSS文件内容
        /// </summary>
        /// <param name="key"></param>
        public string DeleteObject(string key)
        {
            try
            {
                if (client != null)
                {
                    // Delete likewise uses only the OSS client and reports success when no OSS
                    // client exists.
                    client.DeleteObject(bucketName, key);
                }
                return "Delete object succeeded";
            }
            catch (OssException ex)
            {
                return $"Failed with error code:{ex.ErrorCode}; Error info: {ex.Message}. \nRequestID:{ex.RequestId}\tHostID:{ex.HostId}";
            }
            catch (Exception ex)
            {
                return $"Failed with error info:{ex.Message}";
            }
        }


        /// <summary>
        ///     生成图片URI
        ///     有效时间一小时
        /// </summary>
        /// <param name="key"></param>
        public string GenerateIamgeUri(string key)
        {
            try
            {
                // With the OSS client a signed GET URL is generated that expires one hour from the
                // current local time.
                if (client != null)
                {
                    // 生成签名URL。 
                    var generatePresignedUriRequest = new GeneratePresignedUriRequest(bucketName, key, SignHttpMethod.Get)
                    {
                        // 设置签名URL过期时间，默认值为3600秒。
                        Expiration = DateTime.Now.AddHours(1),
                    };
                    // 生成签名URL。
                    var uri = client.GeneratePresignedUri(generatePresignedUriRequest);
                    ExLog.WriteTxt("OSS图片url:" + key);
                    return uri.ToString();
                }
                else if (client_obs != null)
                {//华为云
                    key = key.Replace("/", "_");
                    key = "https://" + bucketName + "." + endpoint + "/" + key;
                    ExLog.WriteTxt("OBS图片url:" + key);
                    return key;
                }
                else if (client_obs_tyy != null)
                {//天翼云
                    // Same URL form as the HuaweiOBS branch.
                    key = key.Replace("/", "_");
                    key = "https://" + bucketName + "." + endpoint + "/" + key;
                    ExLog.WriteTxt("OBS天翼云图片url:" + key);
                    return key;
                }
                // Errors come back as strings too, so callers must tell a URL from a failure
                // message by its content.
                return "Failed with error info: no set oss";
            }
            catch (OssException ex)
            {
                return $"Failed with error code: {ex.ErrorCode}; Error info: {ex.Message}. \nRequestID:{ex.RequestId}\tHostID:{ex.HostId}";
            }
            catch (Exception ex)
            {
                return $"Failed with error info: {ex.Message}";
            }
        }
    }
}
