// 替身：阿里云 OSS .NET SDK（Aliyun.OSS），只有 oss_Data 调用的成员。
// Stand-in for the Aliyun OSS .NET SDK (namespaces Aliyun.OSS, Aliyun.OSS.Common), only the members
// PMS.BLL.hardwareSetting.oss_Data calls. No network: objects are files under
// <root>/<endpoint>/<bucket>/<key> (see OssLocalStore.cs; root = env PMS_OBJECT_STORAGE or ObjectStorage
// beside the program), and a presigned URL is the file:// URI of the object's file.
using System;
using System.IO;
using Aliyun.OSS.Common;
using Stubs.ObjectStorage;

namespace Aliyun.OSS
{
    /// <summary>
    /// OSS 客户端：对象存放在本地文件夹
    /// </summary>
    public class OssClient
    {
        // 密钥只校验非空：本地文件夹无需鉴权
        private readonly OssLocalStore store;
        private readonly string endpoint;

        public OssClient(string endpoint, string accessKeyId, string accessKeySecret)
        {
            if (string.IsNullOrEmpty(accessKeyId))
                throw new ArgumentException("accessKeyId is empty", nameof(accessKeyId));
            if (string.IsNullOrEmpty(accessKeySecret))
                throw new ArgumentException("accessKeySecret is empty", nameof(accessKeySecret));
            this.endpoint = endpoint;
            store = new OssLocalStore(endpoint);
        }

        /// <summary>
        /// 上传本地文件为对象（同键覆盖）
        /// </summary>
        public void PutObject(string bucketName, string key, string fileToUpload)
        {
            store.Put(bucketName, key, fileToUpload);
        }

        /// <summary>
        /// 读取对象；桶或对象不存在时抛 OssException（NoSuchBucket / NoSuchKey）
        /// </summary>
        public OssObject GetObject(string bucketName, string key)
        {
            string path = store.ObjectPath(bucketName, key);
            if (!Directory.Exists(store.BucketDir(bucketName)))
                throw Error("NoSuchBucket", "The specified bucket does not exist: " + bucketName);
            if (!File.Exists(path))
                throw Error("NoSuchKey", "The specified key does not exist: " + key);
            return new OssObject(bucketName, key, new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read));
        }

        /// <summary>
        /// 删除对象；对象不存在时不报错（同 OSS），桶不存在时抛 OssException（NoSuchBucket）
        /// </summary>
        public void DeleteObject(string bucketName, string key)
        {
            store.ObjectPath(bucketName, key);
            if (!Directory.Exists(store.BucketDir(bucketName)))
                throw Error("NoSuchBucket", "The specified bucket does not exist: " + bucketName);
            store.Delete(bucketName, key);
        }

        /// <summary>
        /// 签名 URL：对象文件的 file:// URI（本地文件不会过期，Expiration 不写入 URI）
        /// </summary>
        public Uri GeneratePresignedUri(GeneratePresignedUriRequest request)
        {
            if (request == null)
                throw new ArgumentNullException(nameof(request));
            return new Uri(store.ObjectPath(request.BucketName, request.Key));
        }

        private OssException Error(string code, string message)
        {
            return new OssException(code, message, Guid.NewGuid().ToString("N").ToUpperInvariant(), OssLocalStore.EndpointFolderName(endpoint));
        }
    }

    /// <summary>
    /// GetObject 的结果：Content 为对象内容的流（调用方负责释放）
    /// </summary>
    public class OssObject : IDisposable
    {
        internal OssObject(string bucketName, string key, Stream content)
        {
            BucketName = bucketName;
            Key = key;
            Content = content;
        }

        public string BucketName { get; private set; }
        public string Key { get; private set; }
        public Stream Content { get; private set; }

        public void Dispose()
        {
            Content.Dispose();
        }
    }

    /// <summary>
    /// 签名 URL 的方法
    /// </summary>
    public enum SignHttpMethod
    {
        Get
    }

    /// <summary>
    /// 生成签名 URL 的请求
    /// </summary>
    public class GeneratePresignedUriRequest
    {
        public GeneratePresignedUriRequest(string bucketName, string key, SignHttpMethod method)
        {
            BucketName = bucketName;
            Key = key;
            Method = method;
            Expiration = DateTime.Now.AddSeconds(3600);
        }

        public string BucketName { get; private set; }
        public string Key { get; private set; }
        public SignHttpMethod Method { get; private set; }
        /// <summary>
        /// 过期时间（默认 3600 秒后）
        /// </summary>
        public DateTime Expiration { get; set; }
    }
}

namespace Aliyun.OSS.Common
{
    /// <summary>
    /// OSS 服务端错误
    /// </summary>
    public class OssException : Exception
    {
        internal OssException(string errorCode, string message, string requestId, string hostId)
            : base(message)
        {
            ErrorCode = errorCode;
            RequestId = requestId;
            HostId = hostId;
        }

        public string ErrorCode { get; private set; }
        public string RequestId { get; private set; }
        public string HostId { get; private set; }
    }
}
