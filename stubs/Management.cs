// 替身（stand-in）：WMI（System.Management）在 Mono 下不可用（GetInstances 抛出 NotImplementedException）。
// 这里只有 ChangYong.GetHardDiskID 调用的类型与成员，只在非 Windows 上编译进程序：
// 回答的是 Win32_DiskDrive：实例为 /sys/block 下有 device/model 的磁盘（按名称排序），属性 Model 取自该文件。
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace System.Management
{
    public class ManagementClass
    {
        /// <summary>磁盘所在的目录，测试可指向别处</summary>
        public static string SysBlock = "/sys/block";

        /// <summary>
        /// The path is ignored in this stub, so any instance lists block devices. In
        /// System.Management the path names the WMI class to query.
        /// </summary>
        public ManagementClass(string path) { }

        public ManagementObjectCollection GetInstances()
        {
            ManagementObjectCollection instances = new ManagementObjectCollection();
            foreach (string disk in Directory.GetDirectories(SysBlock).OrderBy(d => d, StringComparer.Ordinal))
            {
                string model = Path.Combine(disk, "device", "model");
                if (File.Exists(model))
                {
                    ManagementObject instance = new ManagementObject();
                    instance.Properties["Model"] = new PropertyData { Value = File.ReadAllText(model).Trim() };
                    instances.Add(instance);
                }
            }
            return instances;
        }
    }

    public class ManagementObjectCollection : List<ManagementObject> { }

    public class ManagementObject
    {
        public Dictionary<string, PropertyData> Properties { get; } = new Dictionary<string, PropertyData>();
    }

    public class PropertyData
    {
        public object Value { get; set; }
    }
}
