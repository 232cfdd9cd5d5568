// 替身：华为云 OBS .NET SDK（oss_Data 以 HuaweiOBS.OBS 命名空间引用），只有 oss_Data 调用的成员。
// Stand-in for the Huawei Cloud OBS .NET SDK as oss_Data names it (namespaces HuaweiOBS.OBS and
// HuaweiOBS.OBS.Model), only the members PMS.BLL.hardwareSetting.oss_Data calls. No network: objects are
// files under <root>/<endpoint>/<bucket>/<key> (see OssLocalStore.cs; root = env PMS_OBJECT_STORAGE or
// ObjectStorage beside the program).
using System;
using System.Net;
using HuaweiOBS.OBS.Model;
using Stubs.ObjectStorage;

namespace HuaweiOBS.OBS
{
    /// <summary>
    /// OBS 客户端（华为云）：对象存放在本地文件夹
    /// </summary>
    public class ObsClient
    {
        // 密钥只校验非空：本地文件夹无需鉴权
        private readonly OssLocalStore store;

        public ObsClient(string accessKeyId, string secretAccessKey, string endpoint)
        {
            if (string.IsNullOrEmpty(accessKeyId))
                throw new ArgumentException("accessKeyId is empty", nameof(accessKeyId));
            if (string.IsNullOrEmpty(secretAccessKey))
                throw new ArgumentException("secretAccessKey is empty", nameof(secretAccessKey));
            store = new OssLocalStore(endpoint);
        }

        /// <summary>
        /// 上传 FilePath 指向的本地文件为对象（同键覆盖）；成功时 StatusCode 为 OK，失败抛异常
        /// </summary>
        public PutObjectResponse PutObject(PutObjectRequest request)
        {
            if (request == null)
                throw new ArgumentNullException(nameof(request));
            store.Put(request.BucketName, request.ObjectKey, request.FilePath);
            return new PutObjectResponse { StatusCode = HttpStatusCode.OK };
        }
    }
}

namespace HuaweiOBS.OBS.Model
{
    /// <summary>
    /// 上传对象的请求
    /// </summary>
    public class PutObjectRequest
    {
        public string BucketName { get; set; }
        public string ObjectKey { get; set; }
        /// <summary>
        /// 要上传的本地文件
        /// </summary>
        public string FilePath { get; set; }
    }

    /// <summary>
    /// 上传对象的应答
    /// </summary>
    public class PutObjectResponse
    {
        public HttpStatusCode StatusCode { get; set; }
    }
}
