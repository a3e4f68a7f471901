/*
 * Builds a temporary block-device folder with two disks that have model files and one disk
 * without, points ManagementClass.SysBlock at it, and checks that GetHardDiskID returns the
 * trimmed model of the last disk in name order.
 */
using System;
using System.IO;
using Xunit;
using 网站监控工具.Dll;

namespace 网站监控工具.Tests
{
    /// <summary>
    /// 硬盘序列号：WMI 替身从 /sys/block 读取
    /// </summary>
    public class YingPanTests
    {
        [Fact]
        public void HardDiskIdIsTheModelOfTheLastDisk()
        {
            string root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            foreach (string disk in new[] { "sda", "sdb" })
            {
                Directory.CreateDirectory(root + "/" + disk + "/device");
                File.WriteAllText(root + "/" + disk + "/device/model", "Disk " + disk + "  \n");
            }
            Directory.CreateDirectory(root + "/zram0");
            System.Management.ManagementClass.SysBlock = root;
            Assert.Equal("Disk sdb", ChangYong.GetHardDiskID());
            Directory.Delete(root, true);
        }
    }
}
