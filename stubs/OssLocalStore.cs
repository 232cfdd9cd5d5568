// 对象存储替身的公共部分（阿里云 OSS、华为云 OBS、天翼云 OBS 三个替身共用），不连网络。
// Stand-in helper shared by the object-storage stand-ins (Aliyun.OSS, HuaweiOBS.OBS, OBS): objects are
// files in a local folder, never sent anywhere.
// Layout: <root>/<endpoint>/<bucket>/<key>, where
//   <root>     = the environment variable PMS_OBJECT_STORAGE, or "ObjectStorage" beside the program;
//   <endpoint> = the endpoint the client was made with, scheme and trailing '/' dropped,
//                characters a file name can't hold replaced by '_' (e.g. "oss-cn-hangzhou.aliyuncs.com");
//   <bucket>   = one subfolder per bucket, made on the first upload;
//   <key>      = the object key, each '/' a subfolder.
using System;
using System.IO;

namespace Stubs.ObjectStorage
{
    /// <summary>
    /// 本地文件夹中的对象存储：一个终端节点一个文件夹，一个桶一个子文件夹
    /// </summary>
    internal class OssLocalStore
    {
        /// <summary>
        /// 指定根目录的环境变量
        /// </summary>
        public const string RootVariable = "PMS_OBJECT_STORAGE";

        /// <summary>
        /// 该终端节点的文件夹
        /// </summary>
        public string EndpointDir { get; private set; }

        public OssLocalStore(string endpoint)
        {
            EndpointDir = Path.Combine(Root(), EndpointFolderName(endpoint));
        }

        /// <summary>
        /// 根目录：环境变量 PMS_OBJECT_STORAGE，未设置时为程序目录下的 ObjectStorage
        /// </summary>
        public static string Root()
        {
            string root = Environment.GetEnvironmentVariable(RootVariable);
            if (string.IsNullOrEmpty(root))
                root = Path.Combine(AppContext.BaseDirectory, "ObjectStorage");
            return Path.GetFullPath(root);
        }

        /// <summary>
        /// 终端节点 → 文件夹名（去掉 http:// https:// 与结尾的 /，非法字符换成 _）
        /// </summary>
        public static string EndpointFolderName(string endpoint)
        {
            if (string.IsNullOrWhiteSpace(endpoint))
                throw new ArgumentException("endpoint is empty", nameof(endpoint));
            string name = endpoint.Trim();
            int scheme = name.IndexOf("://", StringComparison.Ordinal);
            if (scheme >= 0)
                name = name.Substring(scheme + 3);
            name = name.TrimEnd('/', '\\');
            char[] chars = name.ToCharArray();
            char[] invalid = Path.GetInvalidFileNameChars();
            for (int i = 0; i < chars.Length; i++)
            {
                if (chars[i] == ':' || chars[i] == '/' || chars[i] == '\\' || Array.IndexOf(invalid, chars[i]) >= 0)
                    chars[i] = '_';
            }
            name = new string(chars);
            if (name.Length == 0 || name == "." || name == "..")
                throw new ArgumentException("invalid endpoint: " + endpoint, nameof(endpoint));
            return name;
        }

        /// <summary>
        /// 桶的文件夹（桶名不能为空，不能含路径分隔符）
        /// </summary>
        public string BucketDir(string bucketName)
        {
            if (string.IsNullOrEmpty(bucketName) || bucketName == "." || bucketName == ".."
                || bucketName.IndexOfAny(new[] { '/', '\\' }) >= 0 || bucketName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                throw new ArgumentException("invalid bucket name: " + bucketName, nameof(bucketName));
            return Path.Combine(EndpointDir, bucketName);
        }

        /// <summary>
        /// 对象键 → 文件路径；键中每个 / 是一层子文件夹，空段、"."、".." 与反斜杠不允许
        /// </summary>
        public string ObjectPath(string bucketName, string key)
        {
            if (string.IsNullOrEmpty(key))
                throw new ArgumentException("object key is empty", nameof(key));
            string[] segments = key.Split('/');
            foreach (string segment in segments)
            {
                if (segment.Length == 0 || segment == "." || segment == ".."
                    || segment.IndexOf('\\') >= 0 || segment.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                    throw new ArgumentException("invalid object key: " + key, nameof(key));
            }
            string path = BucketDir(bucketName);
            foreach (string segment in segments)
                path = Path.Combine(path, segment);
            return path;
        }

        /// <summary>
        /// 上传：把本地文件复制为对象（同键覆盖），桶文件夹不存在时建立；返回对象文件路径
        /// </summary>
        public string Put(string bucketName, string key, string filePath)
        {
            string target = ObjectPath(bucketName, key);
            if (!File.Exists(filePath))
                throw new FileNotFoundException("file to upload not found", filePath);
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            string temp = target + "." + Guid.NewGuid().ToString("N") + ".part";
            File.Copy(filePath, temp, true);
            File.Move(temp, target, true);
            return target;
        }

        /// <summary>
        /// 删除对象：删除文件及因此变空的键文件夹（不删桶文件夹）；对象不存在时不报错
        /// </summary>
        public void Delete(string bucketName, string key)
        {
            string target = ObjectPath(bucketName, key);
            if (!File.Exists(target))
                return;
            File.Delete(target);
            string bucketDir = Path.GetFullPath(BucketDir(bucketName));
            string dir = Path.GetDirectoryName(target);
            while (!string.Equals(Path.GetFullPath(dir), bucketDir, StringComparison.Ordinal)
                   && Directory.Exists(dir) && Directory.GetFileSystemEntries(dir).Length == 0)
            {
                Directory.Delete(dir);
                dir = Path.GetDirectoryName(dir);
            }
        }
    }
}
